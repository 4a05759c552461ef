using UnityEngine;

public class ActionHighlightUi : MonoBehaviour
{
}
