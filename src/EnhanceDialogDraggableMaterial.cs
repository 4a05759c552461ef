using UnityEngine;

public class EnhanceDialogDraggableMaterial : MonoBehaviour
{
}
