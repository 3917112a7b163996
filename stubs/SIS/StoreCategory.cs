// Stand-in for the shop's category tab of Simple IAP System: releasing the tab tells the shop's
// entries which category is shown (onCategoryCheck), e.g. "weapons" or "suits".
using UnityEngine;

namespace SIS
{
	public class StoreCategory : MonoBehaviour
	{
		public delegate void CategoryCheck(string category);
		public static event CategoryCheck onCategoryCheck;

		public string category;

		void OnPress(bool isPressed)
		{
			if (!isPressed && onCategoryCheck != null)
				onCategoryCheck(category);
		}
	}
}
