// Stand-in for Unity 4's legacy networking (UnityEngine.NetworkView, RPCMode, [RPC]). The only live
// view is uLink.NetworkView, which derives from this one, so the legacy calls reach uLink's
// in-process dispatch.
using System;

namespace UnityEngine
{
	public enum RPCMode
	{
		Others,
		All
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute
	{
	}

	public class NetworkView : Behaviour
	{
		public virtual bool isMine
		{
			get { return true; }
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			((uLink.NetworkView)this).RPC(name, (uLink.RPCMode)Enum.Parse(typeof(uLink.RPCMode), mode.ToString()), args);
		}
	}
}
