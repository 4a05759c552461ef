using UnityEngine;

public class TimeLimitedBundleButton : MonoBehaviour
{
}
