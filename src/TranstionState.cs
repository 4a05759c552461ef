/// <summary>Phase of the loading-screen transition.</summary>
public enum TranstionState
{
	FadedOut,
	FadingIn,
	FadedIn,
	FadingOut,
}
