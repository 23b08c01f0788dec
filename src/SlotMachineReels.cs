using UnityEngine;
using System.Collections;

// The slot machine's three reels. Game sends StartMachine on the first hit and StopWheel on each of
// the next three; once the last reel stops, the payout in gold bars goes to Game through the layer
// of SlotResultPassThrough, which SlotMachineCheckResults reads and clears.
public class SlotMachineReels : MonoBehaviour {
	// Symbols around each reel; symbol 0 is the gold bar.
	int Symbols = 6;
	
	// Optional reel models, the children Reel0..Reel2, turned about x as the reels spin.
	Transform[] Reels = new Transform[3];
	float[] Positions = new float[3];
	float[] Speeds = new float[3];
	bool[] Spinning = new bool[3];
	int StoppedReels;
	
	public virtual void Awake () {
		for (int i = 0; i < Reels.Length; i++) Reels[i] = transform.Find("Reel" + i);
	}
	
	public virtual void Update () {
		for (int i = 0; i < Reels.Length; i++) {
			if (Spinning[i]) Positions[i] = (Positions[i] + Speeds[i] * Time.deltaTime) % Symbols;
			if (Reels[i]) Reels[i].localEulerAngles = new Vector3(Positions[i] * 360 / Symbols, 0, 0);
		}
	}
	
	// Seed is from -1 to 1; it sets where each reel starts and how fast it turns.
	public virtual void StartMachine (float Seed) {
		for (int i = 0; i < Reels.Length; i++) {
			Positions[i] = Mathf.Abs(Seed * 1000 * (i + 1)) % Symbols;
			Speeds[i] = 7 + i * 1.5f + Mathf.Abs(Seed) * 3;
			Spinning[i] = true;
		}
		StoppedReels = 0;
	}
	
	public virtual void StopWheel () {
		Positions[StoppedReels] = Mathf.Round(Positions[StoppedReels]) % Symbols;
		Spinning[StoppedReels] = false;
		StoppedReels++;
		if (StoppedReels == Reels.Length) Game.Menu.GetComponent<Game>().SlotResultPassThrough.layer = Payout();
	}
	
	// Three gold bars pay 20, three of another symbol 10, a pair 4, anything else 1.
	public virtual int Payout () {
		int First = (int)Positions[0], Second = (int)Positions[1], Third = (int)Positions[2];
		if (First == Second && Second == Third) return First == 0 ? 20 : 10;
		if (First == Second || Second == Third || First == Third) return 4;
		return 1;
	}
	
	public virtual void ResetMachine () {
		for (int i = 0; i < Reels.Length; i++) {
			Positions[i] = 0;
			Spinning[i] = false;
		}
		StoppedReels = 0;
	}
}
