/*
 * Keeps the device pixel size and the loaded scene name as process-wide static values; each
 * property only reads or writes its backing field, with no checks.
 */
using UnityEngine;

namespace G50
{
	public class GlobalData
	{
		private static int _DIVICEHEIGHTPX;
		private static int _DIVICEWIDTHPX;
		private static string _ScreneName;

		public static int DIVICEHEIGHTPX
		{
			get { return _DIVICEHEIGHTPX; }
			set { _DIVICEHEIGHTPX = value; }
		}

		public static int DIVICEWIDTHPX
		{
			get { return _DIVICEWIDTHPX; }
			set { _DIVICEWIDTHPX = value; }
		}

		public static string ScreneName
		{
			get { return _ScreneName; }
			set { _ScreneName = value; }
		}
	}
}
