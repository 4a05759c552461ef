using UnityEngine;

public class WorldSelectableUI : MonoBehaviour
{
}
