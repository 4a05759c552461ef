using UnityEngine;

public class FastForwardButton : MonoBehaviour
{
}
