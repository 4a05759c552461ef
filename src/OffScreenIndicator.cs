/*
 * Places an arrow at the screen edge for a world map overlay whose bounds have left the view, and
 * fades it in and out. Setup picks the background colour and icon from the node's type. Each
 * frame, Update measures how far the overlay lies outside the screen, applies hysteresis to decide
 * whether to show the arrow, and places it on an inset box along the direction to the target.
 * Sibling indicators under the same parent avoid each other through CheckCollision, where creation
 * order decides which arrow is pulled inward.
 */
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Bounds = UnityEngine.Bounds;

/**
 * An "arrow" that points to a map node whos screen position lies outside the camera's frustrum
 */
public class OffScreenIndicator : MonoBehaviour
{
	/// <summary>
	/// Counter shared by all instances; each Awake takes the next value as index, so indicators
	/// that woke earlier rank lower in CheckCollision.
	/// </summary>
	private static int s_GlobalIndex = 0;

	[SerializeField]
	private UIWidget contentNode;

	[SerializeField]
	private Transform rotationNode;

	[SerializeField]
	private UISprite background;

	[SerializeField]
	private UISprite battleIcon;

	[SerializeField]
	private GameObject tournamentIcon;

	[SerializeField]
	private UILabel tournamentLabel;

	[SerializeField]
	private GameObject dailyCampaignIcon;

	[SerializeField]
	private UISprite [] dailyCampaignProgressIcons;

	[SerializeField]
	private GameObject campaignNode;

	[SerializeField]
	private GameObject guardianModeIcon;

	/// <summary>
	/// Used as the screen margin when placing the arrow and, halved, as the collision distance
	/// between arrows; with 20 the arrows are kept 10 units apart.
	/// </summary>
	[SerializeField]
	private float radius = 20;

	private WorldMapNodeOverlayUI targetOverlayUI;

	private bool shouldShow;
	
	private int index;
	/// <summary>
	/// Fraction of the full edge distance the arrow aims for, kept between 0.25 and 1 and lowered
	/// while it overlaps an earlier arrow; extension is the smoothed value actually used.
	/// </summary>
	private float targetExtension = 1;
	private float extension = 1;
	
	private void Awake()
	{
		contentNode.gameObject.SetActive(false);
		contentNode.alpha = 0;

		index = s_GlobalIndex++;

		if( contentNode.collider != null )
		{
			NGUITools.AddMissingComponent<SAUITouchHitPassThough>(contentNode.gameObject);
		}
	}

	public void Setup( WorldMapNodeOverlayUI target )
	{
		targetOverlayUI = target;

		// Hides every icon first so each case only enables its own; node views that are not
		// WorldMapNodeView keep all icons hidden.
		GameObjectUtils.SetAllActive( false, battleIcon.gameObject, tournamentIcon, dailyCampaignIcon, guardianModeIcon );

		BaseMapNodeView nodeView = targetOverlayUI.GetNodeView();
		if (nodeView is WorldMapNodeView)
		{
			WorldMapNodeView wmnv = (WorldMapNodeView) nodeView;
			WorldMapNodeView.EType type = wmnv.Type;
			switch (type)
			{
				case WorldMapNodeView.EType.DailyCampaign:
					SetupDailyCampaign ( wmnv.dailyCampaignDayIndex );
					break;
				case WorldMapNodeView.EType.Tournament:
					SetupTournament();
					break;
				case WorldMapNodeView.EType.Campaign:
					background.color = StringUtils.GetColorFromHexString(wmnv.CampaignGroup.overlayColour);
					campaignNode.gameObject.SetActive(true);
					battleIcon.gameObject.SetActive(false);
					break;
				case WorldMapNodeView.EType.Kingdom:
					background.color = new Color( 11.0f/255.0f, 51.0f/255.0f, 117.0f/255.0f );
					battleIcon.gameObject.SetActive( true );
					battleIcon.spriteName = "Icon_KingdomSmall";
					break;				
				case WorldMapNodeView.EType.War:				
				case WorldMapNodeView.EType.RelicWar:
					background.color = new Color( 154.0f/255.0f, 24.0f/255.0f, 24.0f/255.0f );
					battleIcon.gameObject.SetActive( true );
					break;
				case WorldMapNodeView.EType.PVP:
					background.color = new Color(  0.0f/255.0f, 30.0f/255.0f,  36.0f/255.0f );
					GameObjectUtils.SetActiveIfExists( battleIcon, true );
					break;
				case WorldMapNodeView.EType.GuardianMode:
					background.color = new Color( 255.0f/255.0f, 175.0f/255.0f, 6.0f/255.0f );
					GameObjectUtils.SetActiveIfExists( guardianModeIcon, true );
					break;
				default:
					battleIcon.gameObject.SetActive(true);
					break;
			}
		}
	}
	
	private void Update()
	{
		// The indicator removes itself once its overlay is gone, so it never outlives its target.
		if( targetOverlayUI == null )
		{
			Destroy( gameObject );
			return;
		}

		if( UICamera.mainCamera == null )
		{
			return;
		}
		Bounds targetBounds = NGUIMath.CalculateRelativeWidgetBounds( UICamera.mainCamera.transform, targetOverlayUI.transform );

		float offScreenParam = GetOffScreenParam( targetBounds );		
		
		// Example: a hidden arrow appears only once the value reaches 0.95, then stays until it
		// drops below 0.9, so a target resting near the edge does not flicker.
		float threshold = shouldShow ? 0.9f : 0.95f; // Hysteresis
		shouldShow = ( offScreenParam >= threshold );

		if( shouldShow )
		{
			// A fresh appearance starts at full extension instead of the value left over from an
			// earlier show.
			if( ! contentNode.gameObject.activeSelf )
			{
				extension = 1;
				targetExtension = 1;
			}

			contentNode.gameObject.SetActive(true);
			
			contentNode.alpha = Mathf.Min( contentNode.alpha + (Time.deltaTime * 4.0f), 1.0f );
				
			UIPanel panel = contentNode.panel;
			if (panel != null)
			{
				UIRoot root = contentNode.root;
				
				Vector2 campSize = panel.GetViewSize() * root.pixelSizeAdjustment;
				// Radius is subtracted before halving, leaving half a radius of margin on each
				// side.
				Vector2 campSizeHalf = ( campSize - new Vector2(radius, radius) ) * 0.5f;
				
				Vector2 boundCenter = (Vector2)targetBounds.center;
				
				// Each multiplier scales the target centre onto one side of the inset box, and the
				// smaller one is the side reached first. Example: half size (490, 290) and centre
				// (1000, 200) give multX 0.49 and multY 1.16, so the arrow lands at x 490. A zero
				// coordinate divides to infinity and the other axis wins.
				float multX = campSizeHalf.x / Mathf.Abs(boundCenter.x);
				float multY = campSizeHalf.y*0.8f / Mathf.Abs(boundCenter.y); // bias towards vertical
				float mult = Mathf.Min(multX, multY);
				
				Vector3 localPos = boundCenter * mult * targetExtension;
				localPos.y -= campSizeHalf.y * 0.19999999f;
				
				// While the arrow overlaps an earlier one, its target shrinks by 0.05 per frame
				// down to 0.25. Otherwise it grows back by 0.05 only if the longer position is
				// also clear.
				if( CheckCollision( localPos ) )
				{
					targetExtension = Mathf.Max( targetExtension - 0.05f, 0.25f );
				}
				else if( targetExtension < 1 )
				{
					float newExt = Mathf.Min( targetExtension + 0.05f, 1 );
					Vector3 newLocalPos = boundCenter * mult * newExt;
					newLocalPos.y -= campSizeHalf.y * 0.19999999f;
					
					if( ! CheckCollision(newLocalPos) )
					{
						targetExtension = newExt;
					}
				}
				
				// Frame-rate independent smoothing: at 60 fps about 6.5% of the remaining gap
				// closes each frame.
				extension = Mathf.Lerp( extension, targetExtension, 1 - Mathf.Exp(-4 * Time.deltaTime)  );
				
				localPos = boundCenter * mult * extension;
				localPos.y -= campSizeHalf.y * 0.19999999f;
				
				transform.localPosition = localPos;
				
				if( rotationNode != null )
				{
					// The Atan2 result is converted from radians to degrees; a target straight
					// below gives 0 and one to the right gives 90.
					rotationNode.transform.localEulerAngles =  new Vector3(0, 0, Mathf.Atan2( boundCenter.x, -boundCenter.y ) * 57.29578f); // These two args have been switched around as the default aligment of the indicator node is the X axis in NGUI (in 3d forward is Y)
				}
			}
		}
		else if( contentNode.gameObject.activeSelf )
		{
			// Fades out at 6 per second, faster than the fade-in; once fully transparent it
			// deactivates and resets extension for the next appearance.
			contentNode.alpha = Mathf.Max( contentNode.alpha - ( Time.deltaTime * 6.0f ), 0.0f );

			if( contentNode.alpha <= 0.0f )
			{
				contentNode.gameObject.SetActive( false );
				extension = 1;
				targetExtension = 1;
			}
		}
	}

	/// <summary>
	/// Returns how far the bounds lie past a screen edge, in half-screen units. Dividing max by a
	/// negative extent and min by a positive one makes a term positive only on the side the whole
	/// box has passed. With half width 500, min.x 600 gives 1.2, and max.x -550 gives 1.1. The
	/// largest term over both axes is returned.
	/// </summary>
	private float GetOffScreenParam( Bounds targetBounds )
	{
		UIRoot contentRoot = contentNode.root;
		Vector2 screenExtents = new Vector2(Screen.width, Screen.height) * 0.5f * contentRoot.pixelSizeAdjustment;

		// Unknown exactly why this works this way, but works nicely! the two max values when it is normalised with respect to screensize gives the off screen amount
		Vector2 maxProj = new Vector2( targetBounds.max.x /-screenExtents.x, targetBounds.max.y /-screenExtents.y );
		Vector2 minProj = new Vector2( targetBounds.min.x /screenExtents.x, targetBounds.min.y /screenExtents.y );

		Vector2 projMax = Vector2.Max( minProj, maxProj );
		float offScreenParam = Mathf.Max(projMax.x,projMax.y);

		return offScreenParam;
	}

	private void SetupDailyCampaign(int dayIndex)
	{
		dailyCampaignIcon.SetActive(true);

		// Icons below the progress count are tinted yellow and the rest white; progress 2 with
		// five icons colours the first two.
		int progress = DailyCampaignUtils.GetProgressForDayIndex(dayIndex);
		for (int i = 0; i < dailyCampaignProgressIcons.Length; i++)
		{
			dailyCampaignProgressIcons[i].color = (i < progress) ? UIUtils.YellowColor : Color.white;
		}

		if( background != null )
		{
			DailyCampaign dailyCampaignTemplate = DailyCampaignUtils.GetDailyCampaignForDayIndex( dayIndex );
			Color dayOverlayColour = StringUtils.GetColorFromHexString( dailyCampaignTemplate.overlayColour );
			background.color = dayOverlayColour;
		}
	}


	private void SetupTournament()
	{
		tournamentIcon.gameObject.SetActive(true);

		// The label stays empty when the player has no progress entry; otherwise it shows the
		// 1-based rank as an ordinal.
		string position = string.Empty;
		PersonalTournamentStage data = Session.Instance.Contests.PersonalTournament;
		PTProgressItemTO playerPosition = data.FindPlayerProgress(Session.Instance.Profile.Clide);
		if (playerPosition != null)
		{
			position = StringUtils.AddOrdinalLoc(data.Progresses.IndexOf(playerPosition) + 1);
		}

		PopulateUtil.Populate(tournamentLabel, position);
		background.color = new Color( 56.0f/255.0f, 18.0f/255.0f, 86.0f/255.0f );
	}

	/// <summary>
	/// Soft-pans the world map camera to the node's world position, passing x and z as the
	/// ground-plane coordinates.
	/// </summary>
	public void HighlightNode()
	{
		BaseMapNodeView world = targetOverlayUI.GetNodeView();
		Vector3 nodePosition = world.transform.position;
		WorldMap.Current.Camera.SoftPanToPosition(nodePosition.x, nodePosition.z, -1, null);
	}

	/// <summary>
	/// Reports whether localPos lies within half the radius of any shown sibling with a lower
	/// index. Because only earlier indicators are checked, the earliest keeps its place and later
	/// ones give way. Distances are compared squared.
	/// </summary>
	private bool CheckCollision( Vector3 localPos )
	{
		OffScreenIndicator[] indicators = transform.parent.GetComponentsInChildren<OffScreenIndicator>();
		foreach( OffScreenIndicator indic in indicators )
		{
			if( indic == this || !indic.shouldShow || indic.index > index )
			{
				continue;
			}

			float radSquared = radius * 0.5f; // Collision radius is less than visual
			radSquared *= radSquared;

			if( ( localPos - indic.transform.localPosition ).sqrMagnitude < radSquared )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns false for nodes that are not WorldMapNodeView and for types not listed below.
	/// </summary>
	public static bool ShouldSpawnIndicator( BaseMapNodeView nodeView )
	{
		if( nodeView is WorldMapNodeView )
		{
			WorldMapNodeView wmnv = ( WorldMapNodeView )nodeView;
			WorldMapNodeView.EType type = wmnv.Type;
			
			switch(type)
			{
			case WorldMapNodeView.EType.DailyCampaign:
			{
				int dcProgress = DailyCampaignUtils.GetProgressForDayIndex(wmnv.dailyCampaignDayIndex);
				int dcDayCompleted = DailyCampaignUtils.GetCompleteCount();
				
				if( dcProgress < dcDayCompleted )
				{
					return true;
				}
				
				break;
			}
			case WorldMapNodeView.EType.Tournament:
			{
				PersonalTournamentStage contest = Session.Instance.Contests.PersonalTournament;
				if( !(contest is PersonalTournamentPost) )
				{
					return true;
				}
				
				break;
			}
			case WorldMapNodeView.EType.Campaign:
			{
				// A campaign group qualifies once its requirements pass and it is either not yet
				// loaded in the profile or has fewer completed nodes than it contains.
				if( Requirements.Eval(wmnv.CampaignGroup.requirements) )
				{
					PlayerCampaignGroup loadedGroup = Session.Instance.Profile.Campaign.FindGroup( wmnv.CampaignGroup.id, false );
					if( loadedGroup == null || loadedGroup.GetCompletedCount() < wmnv.CampaignGroup.campaignNodes.Length )
					{
						return true;
					}
				}
				
				break;
			}
			case WorldMapNodeView.EType.PVP: // always show pvp/freeplays
			case WorldMapNodeView.EType.Kingdom:
			case WorldMapNodeView.EType.War:
			case WorldMapNodeView.EType.RelicWar:
				return true;
			case WorldMapNodeView.EType.GuardianMode:
				return UserProfile.Current.GuardianMode.IsEnrolled || UserProfile.Current.GuardianMode.GetHonorRequiredToStart() <= 10;
			}
		}
	
		return false;
	}
}
