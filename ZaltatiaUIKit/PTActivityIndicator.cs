/*
 * Shows an animated wait indicator: the constructor picks four frame images, either the white set
 * or the black set, passes them to SetImages and then starts the animation.
 */
using Android.Content;
using System.Drawing;

namespace Zaltatia.UIKit
{
	public class PTActivityIndicator:PTImage{


		public enum IndicatorColor{

			White,
			Black,
			/// <summary>
			/// Blue and iPhoneLightGray have the same value as White, so both select the white
			/// frames.
			/// </summary>
			Blue = White, iPhoneLightGray = White

		}

		public PTActivityIndicator (PTContext Parent, RectangleF Frame, IndicatorColor Color):base(Parent,Frame,false,false,false)
		{

			string[] images = new string[4];

			if (Color == IndicatorColor.White) {

				images [0] = "icons/icn_wait_0_white.png";
				images [1] = "icons/icn_wait_1_white.png";
				images [2] = "icons/icn_wait_2_white.png";
				images [3] = "icons/icn_wait_3_white.png";
			}
			else{
				images [0] = "icons/icn_wait_0_black.png";
				images [1] = "icons/icn_wait_1_black.png";
				images [2] = "icons/icn_wait_2_black.png";
				images [3] = "icons/icn_wait_3_black.png";


			}
			this.SetImages (images, 1.0);
			StartAnimation (true, 3);


		}



	}//PTActivityIndicator

}//Namespace
