using UnityEngine;

public class TimeLimitedBundlePanel : MonoBehaviour
{
}
