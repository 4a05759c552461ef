using UnityEngine;

public class ChestItem : MonoBehaviour
{
}
