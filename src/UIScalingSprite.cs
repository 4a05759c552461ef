using UnityEngine;

public class UIScalingSprite : UISprite
{
}
