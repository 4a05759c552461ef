using UnityEngine;

public class PaginationIconHolder : MonoBehaviour
{
}
