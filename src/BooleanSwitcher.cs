using UnityEngine;

public class BooleanSwitcher : MonoBehaviour
{
}
