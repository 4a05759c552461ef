using UnityEngine;

public class TavernCollectSection : MonoBehaviour
{
}
