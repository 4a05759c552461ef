using UnityEngine;

public class TitanMasteryContext : MonoBehaviour
{
}
