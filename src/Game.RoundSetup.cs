/*
 * Resets the scene after a round and then either shows the main menu or builds and starts a match.
 * A shared reset runs first: scores are zeroed, every prop set is hidden and moved back to the
 * origin, targets left from the previous round are destroyed, and the music is cross-faded based
 * on Menus.LastMode. In a match, the absolute value of m picks the suite (indoor, outdoor or
 * bonus). The sign of Menus.RandomSeed picks which station the player stands at. Targets are then
 * built from |Menus.GameMode| into the shared InstantiatedTargets array, which the per-mode
 * coroutines read. A frame-by-frame three-step countdown follows, and only after it are firing,
 * the mode coroutine and "RunGame" started.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class Game : MonoBehaviour {

	/// <summary>
	/// m == 0 returns to the main menu, a negative m starts a practice round and a positive m
	/// starts a versus round. This is a coroutine, so it must be run through StartCoroutine, and
	/// the countdown part spans many frames.
	/// </summary>
	public System.Collections.IEnumerator ShowGame (int m ){
		Menu.RestartMenus();
		HU.gameObject.SetActive(false);
		// Started as its own coroutine and not awaited, so setup below continues in the same
		// frame.
		StartCoroutine(GetComponent<Gyro>().ReorientGyro());
		ScoreYou = 0;
		ScoreOpp = 0;
		ScoreValueYou.text = System.Convert.ToString(ScoreYou);
		ScoreValueOpp.text = System.Convert.ToString(ScoreOpp);
		// Each prop set is hidden and re-zeroed so the mode that turns it on later starts from a
		// known position rather than wherever the last round left it.
		Scaffolding.SetActive(false);
		Scaffolding.transform.position = Vector3.zero;
		ScaffoldingFloor.SetActive(false);
		ScaffoldingFloor.transform.position = Vector3.zero;
		ScaffoldingSplit.SetActive(false);
		ScaffoldingSplit.transform.position = Vector3.zero;
		BlockSpouts.SetActive(false);
		BlockSpouts.transform.position = Vector3.zero;
		RobotSpouts.SetActive(false);
		RobotSpouts.transform.position = Vector3.zero;
		ConveyorBelts.SetActive(false);
		ConveyorBelts.transform.position = Vector3.zero;
		GlassDivider.SetActive(false);
		GlassDivider.transform.position = Vector3.zero;
		MoleMounds.SetActive(false);
		TireTracks.SetActive(false);
		TireTracks.transform.localPosition = Vector3.zero;
		RaceCourse.SetActive(false);
		SlotMachine.SetActive(false);
		SlotParent.transform.localPosition = Vector3.zero;
		Oysters.SetActive(false);
		Oysters.transform.localPosition = Vector3.zero;
		// Unity's boolean test on a destroyed object is false, so slots that still hold references
		// from an earlier reset are skipped here.
		for (int i = 0; i < InstantiatedTargets.Length; i++) if (InstantiatedTargets[i]) Destroy(InstantiatedTargets[i]);
		// Restarting the index lets new shattered pieces fill ShatteredTargets from slot 0 again.
		ShatterIndex = 0;
		for (int i = 0; i < ShatteredTargets.Length; i++) if (ShatteredTargets[i]) Destroy(ShatteredTargets[i]);
		// Gold bars are hidden and parked at y = -1000 rather than destroyed, so the same bars can
		// be reused next round.
		for (int i = 0; i < GoldBars.Length; i++) {
			GoldBars[i].gameObject.SetActive(false);
			GoldBars[i].position = new Vector3(0, -1000, 0);
		}
		// SendMessage only reaches active objects, so the machine is switched on just long enough
		// to receive ResetMachine. DontRequireReceiver keeps a missing handler from raising an
		// error.
		if (SlotMachineState != 0){
			SlotMachine.SetActive(true);
			if (SlotMachine.activeInHierarchy) SlotMachine.SendMessage("ResetMachine", SendMessageOptions.DontRequireReceiver);
			SlotMachine.SetActive(false);}
		ExtraGoldEarned = 0;
		// Resumes the tutorial stage that was in progress when this round was requested.
		if (MidTutorial == 1) StartCoroutine(Tutorial2() ); else if (MidTutorial == 2) StartCoroutine(Tutorial3() );
		// Coming back from a match (LastMode != 0) restarts the menu music, fades it in over 1 s
		// and fades the car and UFO loops out. Going from the menu into a match fades the menu
		// music out over 0.5 s. Menu-to-menu and match-to-match calls leave audio alone.
		if (m == 0 && Menus.LastMode != 0){
			MenuMusic.Stop();
			MenuMusic.Play();
			StartCoroutine(Menu.FadeAudio(MenuMusic, MenuVolume, 1f));
			StartCoroutine(Menu.FadeAudio(CarAudio, 0.0f, 1f));
			StartCoroutine(Menu.FadeAudio(UFOAudio, 0.0f, 1f ));}
		else 
			if (m != 0 && Menus.LastMode == 0)
				StartCoroutine(Menu.FadeAudio(MenuMusic, 0.0f, 0.5f) );
		// Solid colour is the default; only the outdoor suite switches to the skybox below.
		camera.clearFlags = CameraClearFlags.SolidColor;
		if (m == 0){
			Guns.Unequip();
			Indoor.SetActive(true);
			Outdoor.SetActive(false);
			Bonus.SetActive(false);
			// Started by string name so it can later be stopped by name.
			StartCoroutine("PrizeCounter");
			transform.position = new Vector3(3, 1, 10);
			StartCoroutine("CameraSway");
			Menu.Highlight("MainPlay");
			// Runs only on the first open of the menu, and the tutorial starts only when no player
			// name is stored.
			if( Menus.FirstOpen ) { Menus.FirstOpen = false; if( Menus.PlayerName == string.Empty ) StartCoroutine(Tutorial()); }
			MainBonus.enabled = false;
			if( NextMatchIsBonus() > 0 ) MainBonus.enabled = true;
			// The bonus popup appears only when returning from a match. Opening the menu at
			// startup just lights the bonus marker.
			if( Menus.LastMode != 0 && NextMatchIsBonus() > 0 ) Menu.Popup(Loc.L("BonusMatch"), Loc.L("BonusMatchBody") );
			Menu.Sho("Main");
			Menu.Sho("Ticker");
		}
		else {
			Indoor.SetActive(false);
			Outdoor.SetActive(false);
			Bonus.SetActive(false);
			ScoreNameOpp.text = Menus.OpponentName.ToUpper();
			ScoreValueOpp.text = "0";
			ScoreNameYou.text = Menus.PlayerName.ToUpper();
			ScoreValueYou.text = "0";
			Menu.VRToggleDot(false);
			// Bonus modes are those past every indoor and outdoor index. The first bonus index
			// sets EarlyBonus and any later one sets LateBonus. Either one resets the
			// NonBonusGames counter to 0.
			if (Mathf.Abs(Menus.GameMode) >= IndoorModes + OutdoorModes + 1){
				Saver.Set("NonBonusGames", 0);
				if (Mathf.Abs(Menus.GameMode) == IndoorModes + OutdoorModes + 1) Saver.Set("EarlyBonus", true); else Saver.Set("LateBonus", true);}
			// Practice rounds have no opponent, so the opponent's name and score are cleared and
			// hidden. The pause button is skipped during the first tutorial stage and in VR.
			if (m < 0 ){
				Menus.OpponentName = "";			
				ScoreNameOpp.text = "";
				ScoreValueOpp.text = "";
				ScoreNameOpp.enabled = false;
				ScoreValueOpp.enabled = false;
				Menus.GenerateRandom();
				if (MidTutorial != 1 && !Menus.IsVR) Menu.Sho("Pause");
				ScoreBoxMutli.enabled = false;
				ScoreBoxPractice.enabled = true;
				HUBoxOnline.SetActive(false);
				HUBoxPractice.SetActive(true);
			}
			else {
				ScoreBoxMutli.enabled = true;	
				ScoreBoxPractice.enabled = false;
				ScoreNameOpp.enabled = true;
				ScoreValueOpp.enabled = true;
				HUBoxOnline.SetActive(true);
				HUBoxPractice.SetActive(false);
			}
			ScoreTimer.text = "40:00";
			// Upgraded stats are written onto the gun before Equip. Category 0 is accuracy, 1 is
			// recoil and 2 is reload speed, as defined in GetGunStat.
			Guns.AllGuns[SelectedGun].Accuracy = GetGunStat(SelectedGun, 0);
			Guns.AllGuns[SelectedGun].ReloadSpeed = GetGunStat(SelectedGun, 2);
			Guns.AllGuns[SelectedGun].Recoil = GetGunStat(SelectedGun, 1);
			Guns.Unequip();
			Guns.Equip(SelectedGun);
			GameObject weaponModel = null;
			// The model is the last child not named MuzzleFlash.
			foreach (Transform child in Guns.Weapon.transform) if (child.name != "MuzzleFlash") weaponModel = child.gameObject;
			// sharedMaterial is shared by every renderer that uses it, so both branches reset the
			// shader each round. Without that, a previous round's look would carry over.
			if (Saver.GetBoolean("ProPack")){
				weaponModel.renderer.sharedMaterial.shader = DiffuseShader;
				weaponModel.renderer.sharedMaterial.color = new Color(1, 0.8f, 0.078f);}
			else {
				weaponModel.renderer.sharedMaterial.shader = MobileDiffuseShader;
				weaponModel.renderer.sharedMaterial.SetFloat("_Shininess", 1);}
			// With |m| from 1 to IndoorModes the round is indoor, the next OutdoorModes values are
			// outdoor, and anything higher is bonus. SuiteCenter is the x of the suite (0, 100 or
			// 300), and SuiteOffset is how far each station sits from it.
			if (Mathf.Abs(m) < IndoorModes + 1){
				Indoor.SetActive(true);
				SuiteCenter = 0;
				SuiteOffset = 3.5f;
				Saver.Set("IndoorGamesPlayed", Saver.GetInt("IndoorGamesPlayed") + 1);}
			else if (Mathf.Abs(m) < IndoorModes + OutdoorModes + 1){
				Outdoor.SetActive(true);
				camera.clearFlags = CameraClearFlags.Skybox;
				SuiteCenter = 100;
				SuiteOffset = 5;
				Saver.Set("OutdoorGamesPlayed", Saver.GetInt("OutdoorGamesPlayed") + 1);}
			else {
				Bonus.SetActive(true);
				SuiteCenter = 300;
				SuiteOffset = 4;}
			// Mathf.Sign returns 1 for zero as well as positive values. For example, with an
			// outdoor suite and seed 5 the player stands at x = 105 and the opponent's bullets
			// start at x = 95. With seed -5 the two are swapped.
			if (Mathf.Sign(Menus.RandomSeed) == 1 ){
				transform.position = new Vector3(SuiteCenter + SuiteOffset, 1, 0);
				Guns.OpponentBulletPosition = new Vector3(SuiteCenter - SuiteOffset, 0, 0);}
			else {
				transform.position = new Vector3(SuiteCenter - SuiteOffset, 1, 0);
				Guns.OpponentBulletPosition = new Vector3(SuiteCenter + SuiteOffset, 0, 0);}
			// The target layout is chosen from Menus.GameMode, while the suite above was chosen
			// from m.
			int mode = Mathf.Abs(Menus.GameMode);
			// Names a coroutine that is started only after the countdown; an empty string means
			// the mode has none.
			string modeRoutine = "";
			if (mode == 1){
				Scaffolding.SetActive(true);
				ScaffoldingFloor.SetActive(true);
				InstantiatedTargets[0] = (GameObject)Instantiate(Plates, new Vector3(0, 0, 0), Quaternion.identity);
				PlatesRemaining = 0;
				// The plate count is the number of direct children of the spawned plate group.
				foreach (Transform plate in InstantiatedTargets[0].transform) PlatesRemaining += 1;}
			else if (mode == 2){
				GlassDivider.SetActive(true);
				// The two dice sets sit at -SuiteOffset and +SuiteOffset without adding
				// SuiteCenter, and every die in the first set is turned to face 180 degrees.
				InstantiatedTargets[0] = (GameObject)Instantiate(Dice, new Vector3(-SuiteOffset, -4.333561f, 11), Quaternion.identity);
				InstantiatedTargets[1] = (GameObject)Instantiate(Dice, new Vector3(SuiteOffset, -4.333561f, 11), Quaternion.Euler(new Vector3(0, 180, 0)));
				foreach (Transform die in InstantiatedTargets[0].transform) die.eulerAngles = new Vector3(0, 180, 0);}
			else if (mode == 3){ 
				BlockSpouts.SetActive(true);
				modeRoutine = "GuncrafterTargets";}
			else if (mode == 4){
				Scaffolding.SetActive(true);
				ScaffoldingSplit.SetActive(true);
				// The targets go left, right and middle, in slots 0, 1 and 2. MoveShadowTarget
				// moves them by those slot numbers.
				InstantiatedTargets[0] = (GameObject)Instantiate(ShadowTarget, new Vector3(SuiteCenter - SuiteOffset, -0.46f, 9), Quaternion.identity);
				InstantiatedTargets[1] = (GameObject)Instantiate(ShadowTarget, new Vector3(SuiteCenter + SuiteOffset, -0.46f, 9), Quaternion.identity);
				InstantiatedTargets[2] = (GameObject)Instantiate(ShadowTarget, new Vector3(SuiteCenter, -0.46f, 9), Quaternion.identity);
				StartCoroutine("MoveShadowTarget");}
			else if (mode == 5) {
				InstantiatedTargets[0] = (GameObject)Instantiate(Bulbs, new Vector3(0, 0, 0), Quaternion.identity);
				// There is one slot per bulb, filled in child order with each bulb's part named
				// Flare.
				BulbFlares = new GameObject[InstantiatedTargets[0].transform.childCount];
				int flareIndex = 0;
				foreach (Transform bulb in InstantiatedTargets[0].transform) 
					foreach (Transform part in bulb) 
						if (part.name == "Flare"){
							BulbFlares[flareIndex] = part.gameObject;
							flareIndex++;}
				StartCoroutine(LightBulbFlares());}
			else if (mode == 6) {
				Scaffolding.SetActive(true);
				// The seed test matches the station choice above, so slot 0 always holds the anvil
				// on the player's side. For example, with seed >= 0 the player is at +x and slot
				// 0's anvil is at x = 4.
				if (Menus.RandomSeed < 0){
					InstantiatedTargets[0] = (GameObject)Instantiate(Anvil, new Vector3(-4, 2.7f, 13.5f), Quaternion.identity);
					InstantiatedTargets[1] = (GameObject)Instantiate(Anvil, new Vector3(4, 2.7f, 13.5f), Quaternion.Euler(new Vector3(0, 180, 0)));}
				else {
					InstantiatedTargets[1] = (GameObject)Instantiate(Anvil, new Vector3(-4, 2.7f, 13.5f), Quaternion.identity);
					InstantiatedTargets[0] = (GameObject)Instantiate(Anvil, new Vector3(4, 2.7f, 13.5f), Quaternion.Euler(new Vector3(0, 180, 0)));}}
			else if (mode == 7) {
				RobotSpouts.SetActive(true);
				ConveyorBelts.SetActive(true);
				// There is one health entry and one robot per entry in RobotMat. All robots spawn
				// at the same point, so InstantiatedTargets needs at least RobotMat.Length slots.
				RobotHealth = new float[RobotMat.Length]; 
				for (int i = 0; i < RobotMat.Length; i++) InstantiatedTargets[i] = (GameObject)Instantiate(Robot, new Vector3(0, -12, -200), Quaternion.Euler(new Vector3(0, 180)));
				StartCoroutine(ConveyorBelt());
				modeRoutine = "RobotPopper";}
			else if (mode == 8){
				InstantiatedTargets[0] = (GameObject)Instantiate(ReflexTarget, new Vector3(SuiteCenter - SuiteOffset, -18, 14.8f), Quaternion.Euler(new Vector3(-90, 180, 0)));
				InstantiatedTargets[1] = (GameObject)Instantiate(ReflexTarget, new Vector3(SuiteCenter + SuiteOffset, -18, 14.8f), Quaternion.Euler(new Vector3(-90, 180, 0)));
				// Each three-slot array holds yellow, green and red flares in slots 0, 1 and 2,
				// taken from each target's children by name. The GreenWalk flare of each target is
				// kept in its own field.
				ReflexFlares0 = new GameObject[3];
				ReflexFlares1 = new GameObject[3];
				for (int i = 0; i < 2; i++)
					foreach (Transform flare in InstantiatedTargets[i].transform)
						if (flare.name == "Green")
							if (i == 0) ReflexFlares0[1] = flare.gameObject; else ReflexFlares1[1] = flare.gameObject;
						else if (flare.name == "Yellow")
							if (i == 0) ReflexFlares0[0] = flare.gameObject; else ReflexFlares1[0] = flare.gameObject;
						else if (flare.name == "Red")
							if (i == 0) ReflexFlares0[2] = flare.gameObject; else ReflexFlares1[2] = flare.gameObject;
						else if (flare.name == "GreenWalk")
							if (i == 0) ReflexWalkFlare0 = flare.gameObject; else ReflexWalkFlare1 = flare.gameObject;
				modeRoutine = "MoveReflexTarget";}
			else if (mode == 9) {
				int balloonOffset = 0;
				InstantiatedTargets[0] = (GameObject)Instantiate(Balloon, new Vector3(SuiteCenter, 0, 0), Quaternion.identity);
				BalloonsRemaining = 0;
				// Each balloon's name is an integer used as its index, so a child named "3" lands
				// in Balloons[3]. The names must run from 0 to childCount - 1.
				Balloons = new Transform[InstantiatedTargets[0].transform.childCount];
				foreach (Transform balloon in InstantiatedTargets[0].transform) {
					BalloonsRemaining += 1;
					Balloons[System.Convert.ToInt32(balloon.name)] = balloon;}							
				// balloonOffset always equals i, so each balloon is given its own index as its
				// offset.
				for (int i = 0; i < Balloons.Length; balloonOffset++, i++) StartCoroutine(MoveBalloon(Balloons[i], balloonOffset));}			
			else if (mode == 10) {
				RaceCourse.SetActive(true);
				// Slot 0 is the car on the player's side, as with the anvils.
				if (Menus.RandomSeed < 0){
					InstantiatedTargets[0] = (GameObject)Instantiate(Car, new Vector3(SuiteCenter - SuiteOffset, -4.5f, 0), Quaternion.identity);
					InstantiatedTargets[1] = (GameObject)Instantiate(Car, new Vector3(SuiteCenter + SuiteOffset, -4.5f, 0), Quaternion.identity);}
				else {
					InstantiatedTargets[0] = (GameObject)Instantiate(Car, new Vector3(SuiteCenter + SuiteOffset, -4.5f, 0), Quaternion.identity);
					InstantiatedTargets[1] = (GameObject)Instantiate(Car, new Vector3(SuiteCenter - SuiteOffset, -4.5f, 0), Quaternion.identity);}
				int wheelIndex0 = 0;
				int wheelIndex1 = 0;
				CarWheels0 = new Transform[4];
				CarWheels1 = new Transform[4];
				// Body colour follows screen side rather than slot: the car at SuiteCenter -
				// SuiteOffset always gets CarMats[0]. Up to four Wheel parts per car are
				// collected, and only the player's car (slot 0) shows its CarIndicator.
				for (int i = 0; i < 2; i++)
					foreach (Transform part in InstantiatedTargets[i].transform)
						if (part.name == "Body")
							if (Menus.RandomSeed < 0){
								if (i == 0) part.renderer.material = CarMats[0]; else part.renderer.material = CarMats[1];}
							else 
								if (i == 0) part.renderer.material = CarMats[1]; else part.renderer.material = CarMats[0];
						else if (part.name == "Wheel")
							if (i == 0){
								CarWheels0[wheelIndex0] = part;
								wheelIndex0++;}
							else {
								CarWheels1[wheelIndex1] = part;
								wheelIndex1++;}
						else if (part.name == "CarIndicator" && i == 0)
							part.gameObject.SetActive(true);
				CarProgresses = new float[2];
				StartCoroutine("CarMoveTimer");}
				
			else if (mode == 11) {
				// Each UFO sits three units further out than the stations. Slot 0 is on the left
				// with UFOMats[0], and each side flare gets its own tint.
				InstantiatedTargets[0] = (GameObject)Instantiate(UFO, new Vector3(SuiteCenter - SuiteOffset - 3, -4, 30), Quaternion.identity);
				InstantiatedTargets[1] = (GameObject)Instantiate(UFO, new Vector3(SuiteCenter + SuiteOffset + 3, -4, 30), Quaternion.identity);
				for (int i = 0; i < 2; i++){
					InstantiatedTargets[i].renderer.material = UFOMats[i];
					foreach (Transform part in InstantiatedTargets[i].transform)
						if (part.name == "Shadow")
							part.renderer.material = UFOLightMats[i]; 
						else if (part.name == "FlareSide"){
							LensFlare sideFlare = (LensFlare)part.gameObject.GetComponent("LensFlare");
							if (i == 0) sideFlare.color = new Color(1, 1, 0.25f); else sideFlare.color = new Color(1, 0.25f, 1);}}
				LeftUFOSpeed = 0;
				RightUFOSpeed = 0;
				StartCoroutine("MoveUFO");}

			else if (mode == 12){
				InstantiatedTargets[0] = (GameObject)Instantiate(Fireworks, new Vector3(100, 0, 0), Quaternion.identity);
				FireworksRemaining = 0;
				foreach (Transform firework in InstantiatedTargets[0].transform) FireworksRemaining += 1;}

			else if (mode == 13){
				TireTracks.SetActive(true);
				// Each tire's height is read from the outdoor ground at its z of 18.5.
				InstantiatedTargets[0] = (GameObject)Instantiate(Tire, new Vector3(SuiteCenter - SuiteOffset, Game.OutdoorGroundPosition(18.5f), 18.5f), Quaternion.identity);
				InstantiatedTargets[1] = (GameObject)Instantiate(Tire, new Vector3(SuiteCenter + SuiteOffset, Game.OutdoorGroundPosition(18.5f), 18.5f), Quaternion.identity);
				int tireIndex = 0;
				// Choosing slot 1 when the seed is negative means that, in both seed cases, the
				// tire opposite the player is the one whose wheel and rim are turned.
				if (Menus.RandomSeed < 0) tireIndex = 1;
				foreach (Transform part in InstantiatedTargets[tireIndex].transform)
					if (part.name == "Wheel" || part.name == "Rim"){
						part.localEulerAngles = new Vector3(0, 180, 90 * 3);}
				TireProgresses = new float[2];
				StartCoroutine("TireMoveTimer");}

			else if (mode == 14){
				MoleMounds.SetActive(true);
				InstantiatedTargets[0] = (GameObject)Instantiate(Mole, new Vector3(100, 0, 21.46788f), Quaternion.identity);
				InstantiatedTargets[1] = (GameObject)Instantiate(Mole, new Vector3(100, 0, 42.66522f), Quaternion.identity);
				InstantiatedTargets[2] = (GameObject)Instantiate(Mole, new Vector3(100, 0, 73.07445f), Quaternion.identity);
				InstantiatedTargets[3] = (GameObject)Instantiate(Mole, new Vector3(81, 0, 35.11809f), Quaternion.identity);
				InstantiatedTargets[4] = (GameObject)Instantiate(Mole, new Vector3(119, 0, 35.11809f), Quaternion.identity);
				InstantiatedTargets[5] = (GameObject)Instantiate(Mole, new Vector3(86, 0, 59.04348f), Quaternion.identity);
				InstantiatedTargets[6] = (GameObject)Instantiate(Mole, new Vector3(114, 0, 59.04348f), Quaternion.identity);
				// Each mole is dropped to one unit below the ground at its own z, and that height
				// is stored as its rest height. The loop runs over the mound count, so it relies
				// on that count matching the seven moles placed above.
				MoleStartingHeights = new float[MoleMounds.transform.childCount];
				for (int i = 0; i < MoleStartingHeights.Length; i++){
					float groundHeight = Game.OutdoorGroundPosition(InstantiatedTargets[i].transform.position.z) - 1;
					Vector3 molePosition = InstantiatedTargets[i].transform.position;
					molePosition.y = groundHeight;
					InstantiatedTargets[i].transform.position= molePosition;
					MoleStartingHeights[i] = InstantiatedTargets[i].transform.position.y;}
				modeRoutine = "MoveMoles";}

			else if (mode == 15){
				// Clears the state that the reset above checks, then starts the loop that watches
				// for spin results.
				SlotMachineState = 0;
				SlotIterations = 0;
				SlotMachine.SetActive(true);
				StartCoroutine(SlotMachineCheckResults() );}
		
			else if (mode == 16){
				Oysters.SetActive(true);
				OysterIterations = 0;
				// Every oyster is closed (Top at zero rotation) and has its gold bar hidden.
				// OysterIterations restarts at 0 so MoveOyster's bar pattern begins afresh.
				foreach (Transform oyster in Oysters.transform)
					foreach (Transform part in oyster)
						if (part.name == "GoldBar")
							part.gameObject.SetActive(false);
						else if (part.name == "Top")
							part.localEulerAngles= Vector3.zero;}

			StartCoroutine(GetComponent<Guns>().Reload());
			if (!Menus.IsVR) ScoreMenu.SetActive(true);
			// Uses the same bonus threshold as the check above.
			if (Mathf.Abs(Menus.GameMode) > IndoorModes + OutdoorModes) CountdownBonus.gameObject.SetActive(true); else CountdownBonus.gameObject.SetActive(false);
			Menu.Sho("Countdown");
			// The slots run in display order: 3, then 2, then 1.
			GUITexture[] countdownImages = new GUITexture[3];
			countdownImages[0] = (GUITexture)Menu.Get("Countdown3");
			countdownImages[1] = (GUITexture)Menu.Get("Countdown2");
			countdownImages[2] = (GUITexture)Menu.Get("Countdown1");
			for (int i = 0; i < countdownImages.Length; i++){
				FX.PlayOneShot(BeepLow, 0.7f);
				countdownImages[i].gameObject.SetActive(true);
				int startDepth = -6000;
				Vector3 startPosition = countdownImages[i].transform.position;
				startPosition.z = startDepth;
				countdownImages[i].transform.position = startPosition;
				// Alpha falls from 0.5 at 0.45 per second, so each digit lasts about 1.1 s and the
				// whole countdown about 3.3 s. Over one digit, z moves from -6000 by 10000 per
				// second, to roughly +5100.
				for (float alpha = 0.5f; alpha > 0; alpha -= Time.deltaTime * 0.45f){
					Color imageColor = countdownImages[i].color;
					imageColor.a = alpha;
					countdownImages[i].color = imageColor;
					Color bonusColor = CountdownBonus.color;
					bonusColor.a = alpha;
					CountdownBonus.color = bonusColor;
					float depth = countdownImages[i].transform.position.z + Time.deltaTime * 10000;
					Vector3 position = countdownImages[i].transform.position;
					position.z = depth;
					countdownImages[i].transform.position = position;
					yield return null;}
				countdownImages[i].gameObject.SetActive(false);}
			FX.PlayOneShot(BeepHigh, 0.7f);
			// The opponent may fire as soon as the countdown ends. The player's own firing waits
			// until the HUD has been entered and shown, a few lines below.
			Guns.AllowOpponentFire = true;
			StartCoroutine(HUDEnter() );
			Menu.Sho("Guns");
			if (!Menus.IsVR) Menu.Sho("GunsAmmo"); else Menu.Hid("GunsAmmo");
			HU.gameObject.SetActive(true);
			Menu.Sho("GunsCrosshair");
			Menu.Sho("GunsReload");
			Guns.AllowFireReload = true;
			// Both coroutines are started by name so they can be stopped by name when the round
			// ends.
			if (modeRoutine != "") StartCoroutine(modeRoutine);
			StartCoroutine("RunGame");
		}
	}
}
