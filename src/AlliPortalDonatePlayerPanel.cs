using UnityEngine;

public class AlliPortalDonatePlayerPanel : MonoBehaviour
{
}
