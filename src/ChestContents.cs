using UnityEngine;

public class ChestContents : MonoBehaviour
{
}
