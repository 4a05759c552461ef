using UnityEngine;

public class SAUIGrid : MonoBehaviour
{
}
