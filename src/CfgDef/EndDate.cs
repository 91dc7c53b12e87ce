using System.Collections.Generic;

namespace CfgDef
{
	/// <summary>
	/// A hand's settlement waiting to be shown.
	/// </summary>
	public class EndDate
	{
		public List<GameProtocol.SettltNode> result;
		public bool isShowAni;
		public bool isWait;
	}
}
