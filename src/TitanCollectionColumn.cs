using UnityEngine;

public class TitanCollectionColumn : MonoBehaviour
{
}
