using UnityEngine;

/// <summary>
/// Online match through the match service: sends the local archer's touches (player1) and plays
/// the other player's touches on his archer here (player2).
/// </summary>
public class MultiplayerController : MonoBehaviour, IMatchListener
{
	public static MultiplayerController instance;

	public bool isStartMultiplayerMatch;
	public RagdollWithBow player1;
	public RagdollWithBow player2;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void StartMatchMaking()
	{
		MatchService.Join(this);
	}

	public void OnMatchStarted()
	{
		isStartMultiplayerMatch = true;

		FindMatchMultiplayer findMatch = FindObjectOfType<FindMatchMultiplayer>();
		if (findMatch)
		{
			findMatch.Play();
		}
	}

	public void SendMyUpdate(int typeTouch, float startX, float startY, float endX, float endY)
	{
		float[] values = { typeTouch, startX, startY, endX, endY };
		byte[] data = new byte[values.Length * sizeof(float)];
		System.Buffer.BlockCopy(values, 0, data, 0, data.Length);
		MatchService.Send(this, data);
	}

	public void OnMessage(byte[] data)
	{
		float[] values = new float[data.Length / sizeof(float)];
		System.Buffer.BlockCopy(data, 0, values, 0, data.Length);
		if (!player2)
		{
			return;
		}

		// Each player sees himself on the left, so the other's points are mirrored in x.
		Vector2 start = new Vector2(-values[1], values[2]);
		Vector2 end = new Vector2(-values[3], values[4]);
		switch ((int)values[0])
		{
			case 1:
				player2.TouchBegan(start, false);
				break;
			case 2:
				player2.TouchMoved(end, false);
				break;
			case 3:
				player2.TouchEnded(end, false);
				break;
		}
	}

	public void Leave()
	{
		MatchService.Leave(this);
		isStartMultiplayerMatch = false;
	}
}
