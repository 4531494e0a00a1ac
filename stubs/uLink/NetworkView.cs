// Stand-in for uLink (networking middleware): NetworkView and RPC delivery in this process. An RPC
// reaches the [RPC] methods on the components of the view's GameObject when its mode or target
// includes this process (All, AllBuffered, Owner, Server on the server, this player); Others reach
// nobody. Arguments pass as objects; a trailing NetworkMessageInfo parameter is filled here.
using System.Reflection;
using UnityEngine;

namespace uLink
{
	public enum RPCMode
	{
		Server,
		Others,
		OthersBuffered,
		All,
		AllBuffered,
		Owner
	}

	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}

	/// <summary>Derives from Unity's legacy view, so GetComponent&lt;NetworkView&gt;() and networkView find it.</summary>
	public class NetworkView : UnityEngine.NetworkView
	{
		public NetworkPlayer owner = Network.player;
		public NetworkViewID viewID;

		public override bool isMine
		{
			get { return owner.id == Network.player.id; }
		}

		public static NetworkView Get(Component component)
		{
			return component.GetComponent<NetworkView>();
		}

		public static NetworkView Get(GameObject gameObject)
		{
			return gameObject.GetComponent<NetworkView>();
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer) || (mode == RPCMode.Owner && isMine);
			if (here)
				Deliver(name, args);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (target.id == Network.player.id)
				Deliver(name, args);
		}

		public void RPC<T>(string name, RPCMode mode, T arg)
		{
			RPC(name, mode, new object[] { arg });
		}

		public void RPC<T>(string name, NetworkPlayer target, T arg)
		{
			RPC(name, target, new object[] { arg });
		}

		void Deliver(string name, object[] args)
		{
			bool found = false;
			foreach (Component component in gameObject.GetComponents<Component>())
			{
				MethodInfo method = FindRPC(component.GetType(), name);
				if (method == null)
					continue;
				found = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] call = args;
				if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo))
				{
					call = new object[args.Length + 1];
					args.CopyTo(call, 0);
					call[args.Length] = new NetworkMessageInfo(Network.player);
				}
				if (parameters.Length != call.Length)
					Debug.Log("RPC " + name + " takes " + parameters.Length + " arguments but was sent " + args.Length);
				else
					Engine.Invoke(component, name, call);
			}
			if (!found)
				Debug.Log("RPC " + name + " has no receiver on " + gameObject.name);
		}

		static MethodInfo FindRPC(System.Type type, string name)
		{
			for (; type != null; type = type.BaseType)
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (method.Name == name && method.IsDefined(typeof(RPCAttribute), false))
						return method;
			return null;
		}
	}
}

/// <summary>uLink's view class as a component that scripts add themselves.</summary>
public class uLinkNetworkView : uLink.NetworkView
{
	public Component observed;

	public void SetViewID(uLink.NetworkViewID viewID, uLink.NetworkPlayer owner)
	{
		this.viewID = viewID;
		this.owner = owner;
	}
}

public static class uLinkExtensions
{
	public static uLink.NetworkView uLinkNetworkView(this GameObject gameObject)
	{
		return uLink.NetworkView.Get(gameObject);
	}
}
