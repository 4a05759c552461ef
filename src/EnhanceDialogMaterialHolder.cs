using UnityEngine;

public class EnhanceDialogMaterialHolder : MonoBehaviour
{
}
