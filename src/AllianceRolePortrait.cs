using UnityEngine;

public class AllianceRolePortrait : MonoBehaviour
{
}
