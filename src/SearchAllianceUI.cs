using UnityEngine;

public class SearchAllianceUI : MonoBehaviour
{
}
