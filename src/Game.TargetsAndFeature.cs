/*
 * Game coroutines: robots drop in, walk until their health runs out or they pass z -5, and score a
 * penalty on arrival; slot results become gold bars from a reused pool; bulb flares switch on
 * after a delay; a featured player is fetched and shown. WatchSlotResult must be running for a
 * value written to SlotResultPassThrough's layer to start DropGoldBars. RobotWalkOn reads
 * RobotHealth and PlayRobotLanding and calls Score and ShakeyCam. BulletInfo holds a raycast hit
 * with two vectors.
 */
using UnityEngine;
using System.Collections;

public partial class Game : MonoBehaviour {
	public IEnumerator RobotWalkOn (Transform Robot, int Index, int WalkType, float DelaySet) {
		Animator Ani = (Animator)Robot.gameObject.GetComponent("Animator");
		float StartX = Robot.position.x;
		Ani.SetBool("Idle", false);
		
		//Landing
		float VerticalSpeed = 1.5f;
		// VerticalSpeed starts at 1.5 and drops 3 per second, so the robot rises for half a second
		// (starting at 45 units/s) and then falls until it reaches ground height at -5.3.
		while (VerticalSpeed > 0 || Robot.position.y > -5.3f) {
			VerticalSpeed -= 3 * Time.deltaTime;
			Robot.position = new Vector3(Robot.position.x, Robot.position.y + (VerticalSpeed * Time.deltaTime * 30), Robot.position.z - Time.deltaTime * 5);
			yield return null;
		}
		
		// The flag is cleared here, so the landing sound plays once per time other code sets it,
		// however many robots land.
		if (PlayRobotLanding) {
			PlayRobotLanding = false;
			FX.pitch = Random.Range(0.95f, 1.15f);
			FX.PlayOneShot(RobotLanding, 0.8f);
		}
		
		
		//Walking
		float Speed;
		// WalkType picks the animator bool and playback speed; any value other than 0, 1 or 2 runs
		// at 0.8.
		if (WalkType == 0) {
			Ani.SetBool("Walk", true);
			Speed = 0.75f;
		}else if (WalkType == 1) {
			Ani.SetBool("Jog", true);
			Speed = 0.55f;
		}else if (WalkType == 2) {
			Ani.SetBool("Run", true);
			Speed = 0.5f;
		}else{
			Ani.SetBool("Run", true);
			Speed = 0.8f;
		}
		
		Ani.speed = Speed;
		
		float BaseYaw;
		if (WalkType == 3) BaseYaw = 195; else BaseYaw = 180;
		int Turns = 0;
		float WalkTime = 0;
		// Until StraightTime passes the robot is held at StartX. With DelaySet 0.5 it walks
		// straight for 2 s, and YawOffset is (0.479 + 0.5) * 15, about 14.7 degrees.
		float StraightTime = DelaySet * 4;
		float YawOffset = (Mathf.Abs(Mathf.Sin(DelaySet)) + 0.5f) * 15 * Mathf.Sign(Mathf.Sin(DelaySet));
		bool JustTurned = false;
		float TurnCooldown = 0;
		bool Stop = false;
		// The loop ends once this robot's health is zero or it passes z -5, and then the walk bool
		// is cleared.
		while (RobotHealth[Index] > 0 && Robot.position.z > -5) {
			WalkTime += Time.deltaTime;
			if (WalkTime > StraightTime) {
				if (JustTurned) {
					TurnCooldown += Time.deltaTime;
					if (TurnCooldown > 0.2f) {
						JustTurned = false;
						TurnCooldown = 0;
					}
				}
				// Past 3 units from StartX the steering flips side (11 to 33 degrees). JustTurned
				// blocks another flip for 0.2 s so the robot can head back inside the band.
				if (Mathf.Abs(Robot.position.x - StartX) > 3 && JustTurned == false) {
					Turns++;
					JustTurned = true;
					YawOffset = -1 * Mathf.Sign(YawOffset)*(Mathf.Abs(Mathf.Sin(DelaySet + (Turns * 13.4f))) + 0.5f) * 22;
				}
				Robot.eulerAngles = new Vector3(0, Mathf.Lerp(Robot.eulerAngles.y, BaseYaw + YawOffset, Time.deltaTime * 20), 0);
			}else{
				Vector3 Pos = Robot.position;
				Pos.x = StartX;
				Robot.position = Pos;
			}
			// Stop is set on either side, so each robot that arrives scores its penalty once.
			if (Robot.position.z <= 0.3f && Stop == false && RobotHealth[Index] > 0) {
				// The penalty side follows the sign of RandomSeed. A seed of zero, or x exactly at
				// SuiteCenter, takes the else branch.
				if ((Robot.position.x < SuiteCenter && Menus.RandomSeed < 0) || (Robot.position.x > SuiteCenter && Menus.RandomSeed > 0)) {
					Score(true, -5);
					// Each burst rotates this Game's transform for 0.05 s at random rates. The
					// robot's loop waits during the shake.
					for (int u = 0; u < Random.Range(4, 7); u ++) {
						float BurstTime = 0;
						float PitchSpeed = Random.Range(-25f, 25f);
						float YawSpeed = Random.Range(-25f, 25f);
						while (BurstTime < 0.05f) {
							BurstTime += Time.deltaTime;
							transform.Rotate(PitchSpeed * Time.deltaTime * 30, YawSpeed * Time.deltaTime * 30, 0);
							yield return null;
						}
					}
					Stop = true;
					// Stopping by name first restarts ShakeyCam instead of stacking a second copy.
					StopCoroutine("ShakeyCam");
					StartCoroutine("ShakeyCam");
				}else{
					Score(false, -5);
					Stop = true;
				}
			}
			// Height is pinned to -5.3 every frame while walking.
			Vector3 Ground = Robot.position;
			Ground.y = -5.3f;
			Robot.position = Ground;
			yield return null;
		}
		
		if (WalkType == 0) {
			Ani.SetBool("Walk", false);
		}else if (WalkType == 1) {
			Ani.SetBool("Jog", false);
		}else if (WalkType == 2) {
			Ani.SetBool("Run", false);
		}else{
			Ani.SetBool("Run", false);
		}
		Ani.SetBool("Idle", true);
	}
	
	
	public IEnumerator WatchSlotResult () {
		while (true) {
			// The layer value is used as a bar count and reset to 0, so each value written drops
			// one batch.
			if (SlotResultPassThrough.layer != 0) {
				StartCoroutine(DropGoldBars(SlotResultPassThrough.layer));
				SlotResultPassThrough.layer = 0;
			}
			yield return null;
		}
	}
	
	public IEnumerator DropGoldBars (int Num) {
		int z = 0;
		while (z < Num) {
			// Num/2 is integer division: with Num 5 the bars land at x 298 through 302, one every
			// 0.3 s.
			GoldBars[GoldBarsIndex].position = new Vector3(300 - Num/2 + z, 10.1f, 26.65f);
			GoldBars[GoldBarsIndex].rigidbody.velocity = Vector3.zero;
			GoldBars[GoldBarsIndex].collider.enabled = true;
			GoldBars[GoldBarsIndex].rigidbody.angularVelocity = Vector3.zero;
			GoldBars[GoldBarsIndex].gameObject.SetActive(true);
			// Shadows are matched to bars by the same index.
			StartCoroutine(GoldBarShadow(GoldBarShadows[GoldBarsIndex]));
			GoldBarsIndex ++;
			// The index wraps, so more bars than the pool holds reuse the oldest ones.
			if (GoldBarsIndex >= GoldBars.Length) GoldBarsIndex = 0;
			yield return new WaitForSeconds(0.3f);
			z++;
		}
	}
	
	
	public IEnumerator LightBulbFlares () {
		yield return new WaitForSeconds(2);
		for (int i = 0; i < BulbFlares.Length; i ++) BulbFlares[i].SetActive(true);
		FX.PlayOneShot(Zap, 0.6f);
	}
	
	
	//////////////////////
	//NETWORK FUNCTIONS///
	//////////////////////
	public IEnumerator GetFriendStar () {
		Menu.LoadingExit(Loc.L("Fetching Star"));
		WWW Request = new WWW("http://featured.example/System/ShootingShowdown2/FeaturedPlayer.php");
		bool WasStopped = false;
		// Pressing EXIT ends the wait. A stopped request shows no feature and no error, only hides
		// the loading screen.
		while (Request.isDone == false && WasStopped == false) {
			if (Menus.SelectedButton == "EXIT") WasStopped = true;
			yield return null;
		}
		// The fields split on "~" are name, rank, win ratio, accuracy, friends, guns and
		// specialty. A reply without all seven or with a rank that is no int is an error.
		string[] Fields = System.Text.RegularExpressions.Regex.Split(Request.isDone ? Request.text : "", "~");
		if (WasStopped == false)
		if (Request.isDone && string.IsNullOrEmpty(Request.error) && Fields.Length >= 7 && int.TryParse(Fields[1], out _)) {
			MainMenu.SetActive(false);
			TickerMenu.SetActive(false);
			System.DateTime PrefDate = System.DateTime.Now;
			while (PrefDate.DayOfWeek != System.DayOfWeek.Thursday) PrefDate = PrefDate.AddDays(-1);
			FeatureBannerDate.text = PrefDate.ToString("MMM") + " " + PrefDate.ToString("%d") + ", " + PrefDate.ToString("yyyy");
			
			FeatureMenu.SetActive(true);
			FeatureName.text = Fields[0].ToUpper();
			// int.Parse cannot throw here because TryParse on the same field passed above.
			FeatureRank.text = GetRankName(int.Parse(Fields[1])) + " (" + Fields[1] + ")";
			FeatureBadge.texture = GetRankBadge(int.Parse(Fields[1]));	
			FeatureStatTitles.text = Loc.L("WIN RATIO") 
				+ "\n" + Loc.L("ACCURACY") 
				+ "\n" + Loc.L("FRIENDS") 
				+ "\n" + Loc.L("GUNS") 
				+ "\n" + Loc.L("SPECIALTY");
			// The guns field is shown against the total count in Guns.AllGuns.
			FeatureStatValues.text = Fields[2] + "\n" + Fields[3] + "%" 
				+ "\n" + Fields[4] 
				+ "\n" + Fields[5] + "/" + Guns.AllGuns.Length 
				+ "\n" + Fields[6];
		}else{
			Menu.Popup(Loc.L("Error"), Loc.L("TryLater"));
		}
		Menu.Hid("Loading");
	}
	
	
	
}



/////////////////////
///OTHER FUNCTIONS///
/////////////////////
[System.Serializable]
public class BulletInfo {
	public bool WasYou;
	public RaycastHit RayHit;
	public Vector3 Origin;
	public Vector3 LocalHit;
	
	/// <summary>
	/// Stores the four arguments in order without checks.
	/// </summary>
	public BulletInfo (bool W, RaycastHit R, Vector3 O, Vector3 L) {
		WasYou = W;
		RayHit = R;
		Origin = O;
		LocalHit = L;
	}
}
