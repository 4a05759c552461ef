using UnityEngine;

public class TextOverlayBase : MonoBehaviour
{
}
