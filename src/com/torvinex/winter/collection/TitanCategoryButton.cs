using UnityEngine;

namespace com.torvinex.winter.collection
{
	public class TitanCategoryButton : MonoBehaviour
	{
	}
}
