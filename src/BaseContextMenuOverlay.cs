using UnityEngine;

public class BaseContextMenuOverlay : MonoBehaviour
{
}
