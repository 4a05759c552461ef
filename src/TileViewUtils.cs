/*
 * Converts between the world view, whose ground is the XZ plane, and model and UI coordinates,
 * where y and z are swapped. Helpers project world points into UI camera space, cast screen points
 * onto the ground, move objects along the camera's view direction, and run a scale bounce tween.
 */
using UnityEngine;
using Holoville.HOTween;

public static class TileViewUtils
{
	static readonly Plane groundPlane = new Plane(Vector3.up, Vector3.zero);
	
	public static void PushAwayFromCamera( GameObject go, float amountToPush, Camera camera )
	{
		Quaternion originalRotation = go.transform.rotation;
		
		// Facing the camera's forward and translating locally moves the object along the camera's
		// view direction. The original rotation is then restored, so only the position changes.
		go.transform.rotation = Quaternion.LookRotation(camera.transform.forward, Vector3.up );
		go.transform.Translate(Vector3.forward * amountToPush );
		
		go.transform.rotation = originalRotation;
	}	
	
	public static void FaceToCamera(Transform transform, Camera theCamera)
	{
		transform.forward = theCamera.transform.forward;
	}
	
	public static Vector3 ModelToView(Vector3 modelPosition)
	{
		// Swaps y and z: model (1,2,3) becomes view (1,3,2).
		return new Vector3(modelPosition.x, modelPosition.z, modelPosition.y);
	}
	
	public static Vector3 UIPositionFromWorldView(Vector3 viewPosition, Transform uiTransform)
	{
		if(WorldView.Current)
		{
			return UIPositionFromView(WorldView.Current.Camera.theCamera, viewPosition, uiTransform);
		}
		
		return viewPosition;
	}
	
	// WorldPosition -> UI coordinates
	public static Vector3 UIPositionFromView( Camera worldCamera, Vector3 viewPosition, Transform uiTransform)
	{
		var pos = worldCamera.WorldToScreenPoint(viewPosition);
		
		Camera uiCamera = RootUI.Instance.Camera.camera;
		
		var uiPos = uiCamera.ScreenToWorldPoint(pos);

		if(uiTransform != null)
		{
			// Without a transform, the world camera's screen depth carries over as z. With one,
			// the depth comes from that transform's position in the UI camera.
			uiPos.z = uiCamera.WorldToScreenPoint(uiTransform.position).z;
		}
		
		return uiPos;
	}
	
	public static Vector3 GetGroundPointFromScreenCenter(Camera camera)
	{
		return GetGroundPointFromScreen(camera, new Vector3(Screen.width*0.5f, Screen.height*0.5f));
	}
	
	public static Vector3 GetGroundPointFromScreen(Camera camera, Vector2 pos)
	{
		if(camera == null)
		{
			return Vector3.zero;
		}
		
		Ray ray = camera.ScreenPointToRay( pos );
		float t;
		
		groundPlane.Raycast(ray, out t );
		
		var groundPoint = ray.GetPoint( t );
		
		// A ground hit at (4,0,7) is returned as (4,7,0).
		groundPoint.y = groundPoint.z;
		groundPoint.z = 0;
		
		return groundPoint;
	}

	public static Sequence DoBounceAnimation(Transform t, Sequence bounceSeq=null, float scale=1.2f, float time=0.3f)
	{
		// Killing the previous sequence stops bounces from stacking. The new sequence scales up
		// with EaseOutBack over time, then back to 1 over 1.5×time. OnComplete forces the scale to
		// exactly one, and the sequence is returned to pass in next time.
		if( bounceSeq != null)
		{
			bounceSeq.Kill();
		}
		
		const float nonScale = 1.0f;
		float bounceScale = nonScale * scale;
		
		bounceSeq = new Sequence();
		
		bounceSeq.Append(HOTween.To(t, time, new TweenParms().Prop("localScale", new Vector3(bounceScale,bounceScale,bounceScale))
		                .Ease(EaseType.EaseOutBack)
		                )); 
		
		var tweenParams = new TweenParms().Prop("localScale", new Vector3(nonScale,nonScale,nonScale))
			.Ease(EaseType.EaseOutBack);
		
		tweenParams.OnComplete((p_callbackData) =>{ t.localScale = Vector3.one; });
		
		bounceSeq.Append(HOTween.To(t, time*1.5f, tweenParams ));
		bounceSeq.Play();
		
		return bounceSeq;
	}	
}
