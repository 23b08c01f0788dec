using UnityEngine;
using System.Collections;
using System.Globalization;

// One weapon the player can own: shown on the Weapons screen, fired by Guns.
// Accuracy, Recoil and ReloadSpeed run from 0 (worst) to about 1 (best); Game writes the upgraded
// values of the selected gun before each round.
public class GunInfo {
	public string Name;
	public int MaxAmmo;
	public int Requirement;
	public float Accuracy;
	public float Recoil;
	public float ReloadSpeed;
	public AudioClip Fire;
	
	public GunInfo (string N, int A, int R, float Acc, float Rec, float Rel) {
		Name = N;
		MaxAmmo = A;
		Requirement = R;
		Accuracy = Acc;
		Recoil = Rec;
		ReloadSpeed = Rel;
	}
}

// The player's weapon on the Camera: fires on a tap that no button took, reloads, and replays the
// opponent's shots.
public class Guns : MonoBehaviour {
	public static GunInfo[] AllGuns = {
		new GunInfo("Pistol", 8, 0, 0.08f, 0.12f, 0.10f),
		new GunInfo("Revolver", 6, 40, 0.30f, 0.34f, 0.33f),
		new GunInfo("Carbine", 12, 100, 0.43f, 0.48f, 0.48f),
		new GunInfo("Shotgun", 10, 200, 0.55f, 0.58f, 0.66f),
		new GunInfo("Assault Rifle", 20, 350, 0.66f, 0.68f, 0.85f),
		new GunInfo("Sniper Rifle", 15, 600, 0.93f, 0.92f, 0.92f)
	};
	public static int CurrentGun;
	public static int AmmoRemaining;
	public static bool AllowFireReload;
	public static bool AllowOpponentFire;
	public static bool UseVibration;
	public static GameObject Weapon;
	public static AudioSource OppGunSource;
	public static Vector3 OpponentBulletPosition;
	
	// The Fire clip of each gun, in AllGuns order.
	public AudioClip[] FireSounds = new AudioClip[0];
	public AudioClip[] SmallMetalSounds;
	
	static bool Reloading;
	static float[] PointTimes = new float[2];
	static int PointsShown;
	AudioSource FireSource;
	// Extra spread in degrees from recent shots; it dies away over time.
	float RecoilSpread;
	
	public virtual void Awake () {
		UseVibration = Saver.GetBoolean("Vibration");
		AllowFireReload = false;
		AllowOpponentFire = false;
		FireSource = gameObject.AddComponent("AudioSource") as AudioSource;
		OppGunSource = gameObject.AddComponent("AudioSource") as AudioSource;
	}
	
	public virtual void Start () {
		Weapon = transform.Find("Weapon").gameObject;
		for (int i = 0; i < FireSounds.Length && i < AllGuns.Length; i++) AllGuns[i].Fire = FireSounds[i];
	}
	
	public static void Equip (int Gun) {
		CurrentGun = Gun;
		AmmoRemaining = AllGuns[Gun].MaxAmmo;
		Reloading = false;
		Weapon.SetActive(true);
	}
	
	public static void Unequip () {
		Weapon.SetActive(false);
	}
	
	public static void ToggleVibration (bool Value) {
		UseVibration = Value;
		Saver.Set("Vibration", Value);
	}
	
	// Game.Update calls this every frame outside the menu, after Menus.CheckButtons has built
	// Menus.Touches and taken the touches that landed on buttons.
	public virtual void UpdateGun () {
		RecoilSpread = Mathf.Lerp(RecoilSpread, 0, Time.deltaTime * 4);
		if (!AllowFireReload) return;
		foreach (CustomTouch Touch in Menus.Touches) if (Menus.Menu.Began(Touch)) Shoot();
	}
	
	public virtual void Shoot () {
		if (Reloading) return;
		GunInfo Gun = AllGuns[CurrentGun];
		if (AmmoRemaining > 0) {
			AmmoRemaining--;
			float Spread = Mathf.Max(0, 1 - Gun.Accuracy) * 3 + RecoilSpread;
			RecoilSpread = Mathf.Min(RecoilSpread + Mathf.Max(0, 1 - Gun.Recoil) * 1.5f, 6);
			Ray Aim = camera.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
			Vector3 Direction = Quaternion.AngleAxis(Random.Range(-Spread, Spread), transform.up) * Quaternion.AngleAxis(Random.Range(-Spread, Spread), transform.right) * Aim.direction;
			RaycastHit Hit;
			bool DidHit = Physics.Raycast(Aim.origin, Direction, out Hit, 1000);
			SendMessage("GunsFired", DidHit ? Hit.point : Aim.origin + Direction * 1000);
			if (DidHit) SendMessage("GunsHit", new BulletInfo(true, Hit, Aim.origin, LocalPoint(Hit)));
			FireSource.PlayOneShot(Gun.Fire);
			if (UseVibration) Handheld.Vibrate();
		}
		if (AmmoRemaining == 0) StartCoroutine(Reload());
	}
	
	public virtual IEnumerator Reload () {
		Reloading = true;
		SendMessage("GunsReloadStarted");
		// ReloadSpeed 0 takes 2.5 seconds, 1 takes 0.8.
		yield return new WaitForSeconds(Mathf.Lerp(2.5f, 0.8f, AllGuns[CurrentGun].ReloadSpeed));
		AmmoRemaining = AllGuns[CurrentGun].MaxAmmo;
		Reloading = false;
		SendMessage("GunsReloadFinished");
	}
	
	// Replays an opponent's shot: Destination is the "x,y,z" point their GunsFired recorded.
	public virtual IEnumerator OpponentFire (string Destination) {
		if (!AllowOpponentFire) yield break;
		string[] Parts = Destination.Split(","[0]);
		Vector3 Target = new Vector3(float.Parse(Parts[0], CultureInfo.InvariantCulture), float.Parse(Parts[1], CultureInfo.InvariantCulture), float.Parse(Parts[2], CultureInfo.InvariantCulture));
		RaycastHit Hit;
		if (Physics.Raycast(OpponentBulletPosition, Target - OpponentBulletPosition, out Hit, 1000)) SendMessage("GunsHit", new BulletInfo(false, Hit, OpponentBulletPosition, LocalPoint(Hit)));
		OppGunSource.Play();
	}
	
	static Vector3 LocalPoint (RaycastHit Hit) {
		return Quaternion.Inverse(Hit.transform.rotation) * (Hit.point - Hit.transform.position);
	}
	
	// Shows "+n" in the GUI texts GunsPointFont1/2 (with GunsPointFontShadow1/2), taking turns so
	// quick hits do not overwrite each other, and clears it after a moment.
	public static IEnumerator ShowPoints (int Points) {
		int Index = PointsShown % 2;
		PointsShown++;
		float Shown = Time.time;
		PointTimes[Index] = Shown;
		GUIText Font = (GUIText)Menus.Menu.Get("GunsPointFont" + (Index + 1));
		GUIText Shadow = (GUIText)Menus.Menu.Get("GunsPointFontShadow" + (Index + 1));
		Font.text = (Points < 0 ? "" : "+") + Points;
		Shadow.text = Font.text;
		yield return new WaitForSeconds(0.6f);
		if (PointTimes[Index] != Shown) yield break;
		Font.text = "";
		Shadow.text = "";
	}
}
