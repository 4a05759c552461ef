public enum WolfButtonSound
{
	Normal,
}
