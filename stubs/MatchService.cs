// Stand-in for the online match service, in one process: it pairs the first two players who join
// and hands each one's messages to the other. No network and no made-up opponent.
using System.Collections.Generic;

public interface IMatchListener
{
	void OnMatchStarted();
	void OnMessage(byte[] data);
}

public static class MatchService
{
	static readonly List<IMatchListener> waiting = new List<IMatchListener>();
	static readonly Dictionary<IMatchListener, IMatchListener> opponents = new Dictionary<IMatchListener, IMatchListener>();

	public static void Join(IMatchListener player)
	{
		waiting.Add(player);
		if (waiting.Count < 2)
			return;
		IMatchListener a = waiting[0], b = waiting[1];
		waiting.Clear();
		opponents[a] = b;
		opponents[b] = a;
		a.OnMatchStarted();
		b.OnMatchStarted();
	}

	public static void Send(IMatchListener from, byte[] data)
	{
		if (opponents.TryGetValue(from, out IMatchListener to))
			to.OnMessage(data);
	}

	public static void Leave(IMatchListener player)
	{
		waiting.Remove(player);
		if (opponents.TryGetValue(player, out IMatchListener other))
		{
			opponents.Remove(player);
			opponents.Remove(other);
		}
	}
}
