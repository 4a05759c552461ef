using UnityEngine;

/// <summary>
/// Short notice that appears in a ToastStacker (or alone under the UI root) and removes itself after
/// Duration seconds or when tapped.
/// </summary>
public class Toast : MonoBehaviour
{
	public LabelSymbol Labels;
	public float Duration = 4f;

	private float age;

	public bool Expired
	{
		get { return Duration > 0f && age >= Duration; }
	}

	protected virtual void Update()
	{
		age += Time.deltaTime;
		if (Expired)
		{
			Dismiss();
		}
	}

	public void OnClick()
	{
		Dismiss();
	}

	public virtual void Dismiss()
	{
		ToastStacker stacker = GetComponentInParent<ToastStacker>();
		Destroy(gameObject);
		if (stacker != null)
		{
			stacker.Reposition(this);
		}
	}
}
