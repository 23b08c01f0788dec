/*
 * Coroutines and hit handlers that animate the targets of several shooting stages: two flying
 * targets, cars, moles, tires, robots, balloons and a three-state reflex light. Nearly every
 * choice of timing, position or target comes from sines and cosines of Menus.RandomSeed combined
 * with a per-coroutine iteration counter. The same seed therefore replays the same sequence, and a
 * frame's length changes only when a step happens, not which one. Hit handlers such as HitUFO,
 * HitCar and HitTire only add to shared fields like LeftUFOSpeed, CarProgresses and
 * TireProgresses. Running coroutines read those fields, and each coroutine advances one step per
 * frame through yield return null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Runs until stopped from outside. Whenever Counter passes Wait, it picks a new waypoint, then
	/// eases both targets from where they stood toward it over the next Wait seconds. The left and
	/// right targets mirror each other about SuiteCenter, SuiteOffset + 3 to either side, and share
	/// the x offset and z of the waypoint.
	/// </summary>
	public virtual IEnumerator MoveUFO()
	{
		int Iterations = 0;
		float Counter = 0;
		float Wait = 0;
		Vector2[] StartPositions = new Vector2[2];
		Vector2 TargetPosition = Vector2.zero;
		// These are integrated from the left and right speeds every frame. Their only effect shown
		// here is deciding when a speed is zeroed at the -4 floor.
		float TargetYLeft = InstantiatedTargets[0].transform.position.z;
		float TargetYRight = InstantiatedTargets[1].transform.position.z;
		float MoveSpeed;
		float StartTime = Time.time;
		float TimeElapsed = 0;
		Transform[] UFOTs = new Transform[2];
		UFOTs[0] = InstantiatedTargets[0].transform;
		UFOTs[1] = InstantiatedTargets[1].transform;

		// Play starts at zero volume, and Menu.FadeAudio is started right after to change it.
		UFOAudio.volume = 0;
		UFOAudio.Play();
		StartCoroutine(Menu.FadeAudio(UFOAudio, 0.4f, 1f));

		while (true)
		{
			Counter += Time.deltaTime;
			TimeElapsed += Time.deltaTime;

			if (Counter > Wait)
			{
				MoveSpeed = (Time.time - StartTime) / 40f;

				// Base is 0.3 plus up to 2, scaled by (50 - elapsed) / 40. At 10 s the factor is
				// 1, so Wait falls in 0.3 to 2.3 and the clamp lifts it to at least 0.5. At 40 s
				// the factor is 0.25, and past 50 s it turns negative and the clamp holds Wait at
				// 0.5.
				Wait = (0.3f + Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 12.4f + Iterations * 47.1f)) * 2f) * (50f - (Time.time - StartTime)) / 40f;
				Wait = Mathf.Clamp(Wait, 0.5f, 8f);


				// The current spot becomes the start of the next leg, so a new leg continues from
				// wherever the previous one had reached.
				StartPositions[0] = new Vector2(UFOTs[0].position.x, UFOTs[0].position.z);
				StartPositions[1] = new Vector2(UFOTs[1].position.x, UFOTs[1].position.z);

				// For the first 3 seconds x stays at its initial 0, so the targets first move only
				// in depth. After that the offset lies in -5 to 5.
				if (TimeElapsed > 3)
					TargetPosition.x = Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 14.4f + Iterations * 13.1f) * 5;

				// Depth target is 36 ± 4, so 32 to 40.
				TargetPosition.y = 36 + Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 7.4f + Iterations * 23.1f) * 4;

				// Counter is reset in the same frame the leg is chosen, so Counter / Wait below
				// always lies in 0 to 1. Wait is never 0 here after the first pick.
				Counter = 0;
				Iterations += 1;
			}

			UFOTs[0].position = new Vector3(Mathf.Lerp(StartPositions[0].x, Game.SuiteCenter - Game.SuiteOffset - 3 + TargetPosition.x, Mathf.SmoothStep(0, 1, Counter / Wait)), UFOTs[0].position.y, UFOTs[0].position.z);
			UFOTs[1].position = new Vector3(Mathf.Lerp(StartPositions[1].x, Game.SuiteCenter + Game.SuiteOffset + 3 + TargetPosition.x, Mathf.SmoothStep(0, 1, Counter / Wait)), UFOTs[1].position.y, UFOTs[1].position.z);
			UFOTs[0].position = new Vector3(UFOTs[0].position.x, UFOTs[0].position.y, Mathf.Lerp(StartPositions[0].y, TargetPosition.y, Mathf.SmoothStep(0, 1, Counter / Wait)));
			UFOTs[1].position = new Vector3(UFOTs[1].position.x, UFOTs[1].position.y, Mathf.Lerp(StartPositions[1].y, TargetPosition.y, Mathf.SmoothStep(0, 1, Counter / Wait)));
			// Height lerps from the current y, not the leg's start, toward the ground under the
			// target plus up to 20. The target therefore closes on that height faster as the leg
			// goes on. Only the left height is computed, and the next line copies it to the right
			// one so both fly level.
			UFOTs[0].position = new Vector3(UFOTs[0].position.x, Mathf.Lerp(UFOTs[0].position.y, OutdoorGroundPosition(InstantiatedTargets[0].transform.position.z) + Mathf.Abs(Mathf.Sin(StartPositions[0].y) * 20f), Mathf.SmoothStep(0, 1, Counter / Wait)), UFOTs[0].position.z);
			UFOTs[1].position = new Vector3(UFOTs[1].position.x, UFOTs[0].position.y, UFOTs[1].position.z);
			// Spin is 2 × (7 + 0.4 × speed) degrees a second, 14 at rest. Negative speeds count as
			// 0 for spin.
			UFOTs[0].Rotate(Vector3.up * (Mathf.Clamp(LeftUFOSpeed, 0, 9999f) * 0.4f + 7) * Time.deltaTime * 2f);
			UFOTs[1].Rotate(Vector3.up * (Mathf.Clamp(RightUFOSpeed, 0, 9999f) * 0.4f + 7) * Time.deltaTime * 2f);

			// While the value is above -4, the speed decays 10 per second down to -12. Once the
			// value drops below -4, speed is zeroed and the value pinned at -4. At exactly -4
			// neither branch runs, so it rests until HitUFO adds speed.
			if (TargetYLeft > -4)
				LeftUFOSpeed = Mathf.Clamp(LeftUFOSpeed - Time.deltaTime * 10, -12, 9999f);
			else if (TargetYLeft < -4)
			{
				LeftUFOSpeed = 0f;
				TargetYLeft = -4;
			}

			if (TargetYRight > -4)
				RightUFOSpeed = Mathf.Clamp(RightUFOSpeed - Time.deltaTime * 10, -12, 9999f);
			else if (TargetYRight < -4)
			{
				RightUFOSpeed = 0f;
				TargetYRight = -4;
			}

			TargetYLeft += LeftUFOSpeed * Time.deltaTime;
			TargetYRight += RightUFOSpeed * Time.deltaTime;

			yield return null;
		}
	}

	/// <summary>
	/// Adds an impulse of 6 read by MoveUFO. Repeated hits stack, and each also speeds up that
	/// target's spin.
	/// </summary>
	public virtual void HitUFO(bool IsLeft)
	{
		if (IsLeft)
			LeftUFOSpeed += 6f;
		else
			RightUFOSpeed += 6f;
	}

	/// <summary>
	/// Progress is read as degrees. x weaves as sin(Progress) × 8, and z advances 7 units per
	/// radian from 19, so Progress 90 gives x 8 and z about 30. The ground is sampled 4 units
	/// behind z and raised 0.54. With Flip -1, x holds at sin(81°) × 8, about 7.9, until Progress
	/// passes 81.
	/// </summary>
	public virtual Vector3 CarPosition(float Progress, int Flip)
	{
		if (Flip != -1)
			return new Vector3(Mathf.Sin(Mathf.Clamp(Progress, 0, 1000) * Mathf.Deg2Rad) * 8, OutdoorGroundPosition(Progress * Mathf.Deg2Rad * 7f + 15f) + 0.54f, Progress * Mathf.Deg2Rad * 7f + 19f);
		else
			return new Vector3(Mathf.Sin(Mathf.Clamp(Progress, 81, 1000) * Mathf.Deg2Rad) * 8, OutdoorGroundPosition(Progress * Mathf.Deg2Rad * 7f + 15f) + 0.54f, Progress * Mathf.Deg2Rad * 7f + 19f);
	}

	/// <summary>
	/// Message is not used. The pitch is set on the shared FX source before the one-shot, and car 1
	/// is always the one pushed.
	/// </summary>
	public virtual void GameCenterHitCar(string Message)
	{
		FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
		FX.PlayOneShot(CarRev, 0.6f);
		StartCoroutine(HitCar(1));
	}

	/// <summary>
	/// Amount falls from 5 at 2 per second, so the push lasts 2.5 s. Progress gains Amount × dt ×
	/// 10 each frame, which sums to about 62.5 in total.
	/// </summary>
	public virtual IEnumerator HitCar(int Index)
	{
		if (Index == 0)
		{
		}
		float Amount = 5f;
		while (Amount > 0)
		{
			Amount -= Time.deltaTime * 2;
			CarProgresses[Index] = CarProgresses[Index] + Amount * Time.deltaTime * 10;
			yield return null;
		}
	}

	/// <summary>
	/// The collider is disabled at once so the piece stops taking hits. The object is only
	/// deactivated after 2 s, not destroyed.
	/// </summary>
	public virtual IEnumerator DestroyShatterPieces(Transform Piece)
	{
		Piece.gameObject.collider.enabled = false;
		yield return new WaitForSeconds(2f);
		Piece.gameObject.SetActive(false);
	}

	/// <summary>
	/// The ball falls a constant 3 units a second and sways ±1 around its starting x. It spins 300°
	/// a second about y, since Counter grows 1.5 per second and is multiplied by 200. It stops once
	/// it is within 0.1 of the ground, or when TheBall has been destroyed, and snaps to exactly
	/// ground + 0.1.
	/// </summary>
	public virtual IEnumerator FlatBall(Transform TheBall)
	{
		float RotSpeed = UnityEngine.Random.Range(20f, 40f);
		float OrigX = TheBall.position.x;
		float Counter = 0;
		bool Falling = true;
		while (TheBall != null && Falling != false)
		{
			Counter += Time.deltaTime * 1.5f;
			TheBall.position = new Vector3(TheBall.position.x, TheBall.position.y - 3f * Time.deltaTime, TheBall.position.z);
			TheBall.position = new Vector3(OrigX + Mathf.Sin(Counter * 1f), TheBall.position.y, TheBall.position.z);
			TheBall.eulerAngles = new Vector3(Mathf.Sin(Counter) * 5, Counter * 200, 0);
			if (TheBall.position.y <= OutdoorGroundPosition(TheBall.position.z) + 0.1f)
			{
				Falling = false;
				TheBall.position = new Vector3(TheBall.position.x, OutdoorGroundPosition(TheBall.position.z) + 0.1f, TheBall.position.z);
			}
			yield return null;
		}
	}

	public virtual IEnumerator MoveMoles()
	{
		float StartingTime = Time.time;
		int Iterations = 1;
		while (true)
		{
			// The delay is 0.5 to 2.5 s times (58 - elapsed) / 40: a factor of 1.45 at start and
			// 0.5 at 38 s. The end check runs only after the delay.
			yield return new WaitForSeconds((0.5f + Mathf.Abs(Mathf.Sin(Iterations + Mathf.Abs(Menus.RandomSeed))) * 2) * (58 - (Time.time - StartingTime)) / 40);
			if (Time.time - StartingTime > 38)
				yield break;
			Iterations += 1;
			// |sin| × 4.99 floors to sets 0 to 4. Sets 3 and 4 raise pairs, moles 3 and 4 or moles
			// 5 and 6, and ChosenMole names the one checked for being up.
			int ChosenSet = Mathf.FloorToInt(Mathf.Abs(Mathf.Sin(Iterations + Mathf.Abs(Menus.RandomSeed))) * 4.99f);
			int ChosenMole;
			if (ChosenSet == 0)
				ChosenMole = 0;
			else if (ChosenSet == 1)
				ChosenMole = 1;
			else if (ChosenSet == 2)
				ChosenMole = 2;
			else if (ChosenSet == 3)
				ChosenMole = 3;
			else
				ChosenMole = 5;

			// A mole above its starting height is already up, so another set is drawn, one a frame
			// while the raised moles go down. Iterations advances, so every player draws the same
			// replacement.
			while (InstantiatedTargets[ChosenMole].transform.position.y > MoleStartingHeights[ChosenMole])
			{
				Iterations += 1;
				ChosenSet = Mathf.FloorToInt(Mathf.Abs(Mathf.Sin(Iterations + Mathf.Abs(Menus.RandomSeed))) * 4.99f);
				if (ChosenSet == 0)
					ChosenMole = 0;
				else if (ChosenSet == 1)
					ChosenMole = 1;
				else if (ChosenSet == 2)
					ChosenMole = 2;
				else if (ChosenSet == 3)
					ChosenMole = 3;
				else
					ChosenMole = 5;
				yield return null;
			}

			PlayMoleSound = true;

			// Raise time is |cos| × 2 scaled by the same shrinking factor, so it can be close to
			// 0.
			float RaiseTime = Mathf.Abs(Mathf.Cos(Iterations * 3.7f + Mathf.Abs(Menus.RandomSeed) * 1.9f)) * 2 * (58 - (Time.time - StartingTime)) / 40;
			if (ChosenSet == 0)
				StartCoroutine(RaiseMole(0, RaiseTime));
			else if (ChosenSet == 1)
				StartCoroutine(RaiseMole(1, RaiseTime));
			else if (ChosenSet == 2)
				StartCoroutine(RaiseMole(2, RaiseTime));
			else if (ChosenSet == 3)
			{
				StartCoroutine(RaiseMole(3, RaiseTime));
				StartCoroutine(RaiseMole(4, RaiseTime));
			}
			else
			{
				StartCoroutine(RaiseMole(5, RaiseTime));
				StartCoroutine(RaiseMole(6, RaiseTime));
			}
		}
	}

	/// <summary>
	/// The first push waits up to 20 s from the seed, and later pushes up to 5 s. The 25-second
	/// limit is checked only right after a push.
	/// </summary>
	public virtual IEnumerator MoveTires()
	{
		float Count = 0;
		int Iterat = 0;
		float WaitTim;
		float StartingTime = Time.time;
		WaitTim = Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed))) * 20f;
		while (true)
		{
			Count += Time.deltaTime;
			if (Count > WaitTim)
			{
				Iterat += 1;
				int ChosenType = Mathf.FloorToInt(Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 4.8f + Iterat * 103.48f)) * 1.99f);
				print(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) * 4.8f + Iterat * 103.48f));
				// Type 0 gives floor(0.99 + |cos|), which is 1 unless |cos| < 0.01, in which case
				// it is 0. Type 1 likewise gives 3, or 2 in that rare case.
				int ChosenID = Mathf.FloorToInt((ChosenType == 0 ? 0.99f : 2.99f) + Mathf.Abs(Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 4.7f + Iterat * 23.4f)));

				// The push is ± 6 to 13, with its sign from a cosine. WasYou is false for these
				// scheduled pushes.
				StartCoroutine_Auto(HitTire(ChosenID, Mathf.Sign(Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 3.4f + Iterat * 12.3f)) * (6f + Mathf.Abs(Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 6.7f + Iterat * 15.4f)) * 7), false));

				Count = 0;
				WaitTim = Mathf.Abs(Mathf.Sin(Iterat * 13f + Mathf.Abs(Menus.RandomSeed) * 3.2f)) * 5f;
				if (Time.time - StartingTime >= 25)
					yield break;
			}
			yield return null;
		}
	}

	public virtual IEnumerator HitTire(int Index, float Amount, bool WasYou)
	{

		// A push of 6 to 13 becomes 3.6 to 7.8 here. The score is RoundToInt(Amount × 2), so 3.6
		// scores 7, and a negative push scores negatively.
		Amount *= 0.6f;
		Score(WasYou, Mathf.RoundToInt(Amount * 2));
		print(Amount);
		// Amount decays toward 0 at 1.5 per second on either sign. An Amount of exactly 0 runs
		// neither loop. For a start of 6, progress gains 6² / 3 × 2.5 = 30. Rotation is Amount
		// degrees each frame, not scaled by deltaTime.
		if (Amount > 0)
			while (Amount > 0)
			{
				Amount -= Time.deltaTime * 1.5f;
				TireProgresses[Index] = TireProgresses[Index] + Amount * Time.deltaTime * 2.5f;
				InstantiatedTargets[Index].transform.Rotate(new Vector3(Amount, 0, 0));
				yield return null;
			}
		else
			while (Amount < 0)
			{
				Amount += Time.deltaTime * 1.5f;
				TireProgresses[Index] = TireProgresses[Index] + Amount * Time.deltaTime * 2.5f;
				InstantiatedTargets[Index].transform.Rotate(new Vector3(Amount, 0, 0));
				yield return null;
			}
	}

	/// <summary>
	/// Falls with speed growing 70 per second from 0.1, then snaps to 3.13 above the ground at its
	/// z.
	/// </summary>
	public virtual IEnumerator DropTire(Transform Target)
	{
		float Speed = 0.1f;
		while (Target.position.y > OutdoorGroundPosition(Target.position.z) + 3.13f)
		{
			Speed += Time.deltaTime * 70f;
			Target.position = new Vector3(Target.position.x, Target.position.y - Speed * Time.deltaTime, Target.position.z);
			yield return null;
		}
		Target.position = new Vector3(Target.position.x, OutdoorGroundPosition(Target.position.z) + 3.13f, Target.position.z);
	}

	public virtual IEnumerator ConveyorBelt()
	{
		while (true)
		{
			// Scrolls the shared material's texture 2 units a second. Every renderer using
			// ConveyorBeltMat moves with it.
			ConveyorBeltMat.mainTextureOffset = new Vector2(ConveyorBeltMat.mainTextureOffset.x - Time.deltaTime * 2, ConveyorBeltMat.mainTextureOffset.y);
			yield return null;
		}
	}

	public virtual IEnumerator MoveRobots()
	{
		int Iterations = 0;
		float Counter = 0;
		float TimeWait = 0;
		float StartingTime = Time.time;
		while (true)
		{
			Counter += Time.deltaTime;
			// New robots launch only in the first 27 s. Each launch schedules the next one 3 to 13
			// s later.
			if (Counter > TimeWait && Time.time - StartingTime < 27f)
			{
				Counter = 0;
				TimeWait = 3 + 10 * Mathf.Abs(Mathf.Sin(Iterations * 14 * Mathf.Abs(Menus.RandomSeed)));
				Iterations += 1;

				int ChosenIndex = Mathf.FloorToInt(Mathf.Abs(Mathf.Cos(Iterations * 6.73f + Mathf.Abs(Menus.RandomSeed) * 4.2f)) * 2.99f);
				int ChosenRobot;
				if (ChosenIndex == 0)
					ChosenRobot = 0;
				else if (ChosenIndex == 1)
					ChosenRobot = 1;
				else
					ChosenRobot = 2;

				// Polls once a second until the chosen robot is back at z ≤ -5, where SlideRobot's
				// walk loop ends. Counter does not advance during this wait.
				while (InstantiatedTargets[ChosenRobot].transform.position.z > -5)
				{
					yield return new WaitForSeconds(1f);
				}

				// |sin| × 3.99 gives states 0 to 3, passed to SlideRobot to pick its gait.
				int RandomState = Mathf.FloorToInt(Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed) + 3.4f * Iterations)) * 3.99f);

				FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
				FX.PlayOneShot(RobotLanding, 0.8f);

				if (ChosenRobot == 1)
					StartCoroutine(SlideRobot(InstantiatedTargets[1].transform, 1, RandomState, Mathf.Sin(Iterations)));
				else if (ChosenRobot == 2)
				{
					StartCoroutine(SlideRobot(InstantiatedTargets[2].transform, 2, RandomState, Mathf.Sin(Iterations)));
					// Set so that the first of the pair to land plays the landing sound.
					// SlideRobot clears the flag after playing it.
					PlayRobotLanding = true;
					// Sin(Iterations) lies in -1 to 1, so the gap before the second robot is about
					// 0.34 to 0.66 s; a sine of 0 gives 0.5 s.
					yield return new WaitForSeconds(Mathf.InverseLerp(-Mathf.PI, Mathf.PI, Mathf.Sin(Iterations)));
					StartCoroutine(SlideRobot(InstantiatedTargets[3].transform, 3, RandomState, Mathf.Sin(Iterations)));
				}
				else
					StartCoroutine(SlideRobot(InstantiatedTargets[0].transform, 0, RandomState, Mathf.Sin(Iterations)));
			}

			yield return null;
		}
	}

	public virtual IEnumerator SlideRobot(Transform Target, int Ind, int State, float Seed)
	{
		float Speed = 1;
		Animator Anim = Target.gameObject.GetComponent<Animator>();
		float StartX = Target.position.x;
		Anim.SetBool("Idle", false);

		float Jump = 1.5f;
		// Upward speed Jump × 30 falls from 45 to 0 over 0.5 s and then goes negative. The loop
		// ends once the jump is spent and y is at or below -5.3, while z moves 5 a second
		// throughout.
		while (Jump > 0 || Target.position.y > -5.3f)
		{
			Jump -= 3 * Time.deltaTime;
			Target.position = new Vector3(Target.position.x, Target.position.y + Jump * Time.deltaTime * 30, Target.position.z - Time.deltaTime * 5);
			yield return null;
		}

		if (PlayRobotLanding)
		{
			PlayRobotLanding = false;
			FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
			FX.PlayOneShot(RobotLanding, 0.8f);
		}

		if (State == 0)
		{
			Anim.SetBool("Walk", true);
			Speed = 0.75f;
		}
		else if (State == 1)
		{
			Anim.SetBool("Jog", true);
			Speed = 0.55f;
		}
		else if (State == 2)
		{
			Anim.SetBool("Run", true);
			Speed = 0.5f;
		}
		else
		{
			Anim.SetBool("Run", true);
			Speed = 0.8f;
		}
		Anim.speed = Speed;

		float DefaultRot;
		if (State != 3)
			DefaultRot = 180;
		else
			DefaultRot = 195;

		int Iterations = 0;
		float RotateTimer = 0;
		// Seed is sin of an iteration count, so if it is negative rotation starts at once.
		// Otherwise x is pinned at StartX for up to 4 s.
		float RotateWait = Seed * 4;
		// Initial lean is 7.5 to 22.5 degrees, with its sign taken from sin(Seed).
		float TargetRot = (Mathf.Abs(Mathf.Sin(Seed)) + 0.5f) * 15 * Mathf.Sign(Mathf.Sin(Seed));
		bool Flipped = false;
		float FlipTimer = 0f;
		bool ShookCamera = false;

		while (RobotHealth[Ind] > 0 && Target.position.z > -5)
		{
			RotateTimer += Time.deltaTime;
			if (RotateTimer > RotateWait)
			{
				// After drifting more than 3 units from StartX, the lean flips sign with a new
				// size of 11 to 33 degrees. Flipped then blocks another flip for 0.2 s of
				// accumulated time, counted only while this branch runs.
				if (Flipped)
				{
					FlipTimer += Time.deltaTime;
					if (FlipTimer > 0.2f)
					{
						Flipped = false;
						FlipTimer = 0;
					}
				}
				if (Mathf.Abs(Target.position.x - StartX) > 3 && !Flipped)
				{
					Iterations += 1;
					Flipped = true;
					TargetRot = -1 * (Mathf.Sign(TargetRot)) * (Mathf.Abs(Mathf.Sin(Seed + Iterations * 13.4f)) + 0.5f) * 22;
				}

				Target.eulerAngles = new Vector3(0, Mathf.Lerp(Target.eulerAngles.y, DefaultRot + TargetRot, Time.deltaTime * 20), 0);

			}
			else
			{
				Target.position = new Vector3(StartX, Target.position.y, Target.position.z);
			}
			// Runs once per robot, the first frame it is alive at z ≤ 0.3. Which half of
			// SuiteCenter is checked depends on the seed's sign. On one side the player loses 5
			// and this object is jolted with 4 to 6 quick random rotations of 0.05 s each. The
			// count is redrawn on every loop check. On the other side the other score loses 5.
			if (Target.position.z <= 0.3f && !ShookCamera && RobotHealth[Ind] > 0)
			{
				if ((Target.position.x >= SuiteCenter && Menus.RandomSeed < 0) || (Target.position.x <= SuiteCenter && Menus.RandomSeed > 0))
				{
					Score(true, -5);
					for (int i = 0; i < UnityEngine.Random.Range(4, 7); i++)
					{
						float Counter = 0;
						float Rand1 = UnityEngine.Random.Range(-25, 25f);
						float Rand2 = UnityEngine.Random.Range(-25, 25f);
						while (Counter < 0.05f)
						{
							Counter += Time.deltaTime;

							transform.Rotate(Rand1 * Time.deltaTime * 30, Rand2 * Time.deltaTime * 30, 0);
							yield return null;
						}
					}
					ShookCamera = true;
					StopCoroutine("ShakeyCam");
					StartCoroutine("ShakeyCam");
				}
				else
				{
					Score(false, -5);
					ShookCamera = true;
				}
			}

			// Holds the robot at walking height -5.3 each frame.
			Target.position = new Vector3(Target.position.x, -5.3f, Target.position.z);

			yield return null;
		}

		// Clears the gait flag set for this State before returning to idle.
		if (State == 0)
			Anim.SetBool("Walk", false);
		else if (State == 1)
			Anim.SetBool("Jog", false);
		else if (State == 2)
			Anim.SetBool("Run", false);
		else
			Anim.SetBool("Run", false);

		Anim.SetBool("Idle", true);

	}

	public virtual void ShakeyCam()
	{
	}

	/// <summary>
	/// Target may be a child, so the Animator is taken from the root. Speed lerps toward -0.05 and
	/// is clamped at 0, so it reaches exactly 0 and the loop ends instead of only approaching it.
	/// </summary>
	public virtual IEnumerator KilledRobot(GameObject Target)
	{
		Transform Parent = null;
		Parent = Target.transform.root;

		Animator Anim = Parent.gameObject.GetComponent<Animator>();
		float Speed = Anim.speed;
		Anim.SetBool("Idle", true);

		yield return new WaitForSeconds(0.1f);

		while (Speed > 0)
		{
			Speed = Mathf.Lerp(Speed, -0.05f, Time.deltaTime * 5);
			Speed = Mathf.Clamp(Speed, 0, 9999);
			Anim.speed = Speed;
			yield return null;
		}

		float TargetRot;
		float TargetPos;
		// Turns to 90° and slides toward x = -12 for a negative seed, otherwise 270° and x = 12.
		// Beyond |x| 8.2 it also recedes 10 per second. Once within 0.05 of the target it keeps
		// receding until z = -13.
		if (Menus.RandomSeed < 0)
		{
			TargetRot = 90;
			TargetPos = -12;
		}
		else
		{
			TargetRot = 270;
			TargetPos = 12;
		}


		float OriginalPos = Parent.position.x;

		while (Mathf.Abs(TargetPos - Parent.position.x) > 0.05f)
		{
			Parent.eulerAngles = new Vector3(0, Mathf.Lerp(Parent.eulerAngles.y, TargetRot, Time.deltaTime * 2), 0);
			Parent.position = new Vector3(Mathf.Lerp(Parent.position.x, TargetPos, Time.deltaTime * 2), Parent.position.y, Parent.position.z);
			if (Mathf.Abs(Parent.position.x) > 8.2f)
				Parent.position = new Vector3(Parent.position.x, Parent.position.y, Parent.position.z - Time.deltaTime * 10);
			yield return null;
		}
		while (Parent.position.z > -13)
		{
			Parent.position = new Vector3(Parent.position.x, Parent.position.y, Parent.position.z - Time.deltaTime * 10);
			yield return null;
		}
	}

	public virtual IEnumerator MoveBalloon(Transform Loon, int Seed)
	{
		float Counter = 0;
		int Iterations = 0;
		float WaitTime = 0;
		Vector3 TargetPos = Vector3.zero;
		Vector3 MoveAmount = Vector3.zero;
		float MoveSpeed;
		Vector3 StartPos = Vector3.zero;

		// WaitTime starts at 0, so the first frame picks a leg and sets StartPos. The loop ends
		// when the balloon is destroyed.
		while (Loon != null)
		{
			Counter += Time.deltaTime;
			if (Counter > WaitTime)
			{
				Counter = 0;
				// Each leg lasts 4 to 16 s. Iterations advances three times per leg, so the x, y,
				// z and speed formulas each see a different count.
				WaitTime = 4f + 12 * Mathf.Abs(Mathf.Cos(Seed * 4.5f * Mathf.Abs(Menus.RandomSeed) + Iterations * 47.59f));
				Iterations += 1;
				MoveAmount.x = Mathf.Cos(Seed * 28.9f * Mathf.Abs(Menus.RandomSeed + Iterations) * Iterations) * 2.5f;
				Iterations += 1;
				MoveAmount.y = Mathf.Sin(Seed * 12.6f * Mathf.Abs(Menus.RandomSeed) * Iterations) * 3.5f;
				MoveAmount.z = Mathf.Sin(Seed * 12.6f * Mathf.Abs(Menus.RandomSeed + Iterations * 11.8f)) * 2.5f;


				StartPos = Loon.position;
				// Target is clamped to x -128 to 128 and z 20 to 95. Height is kept 7 to 44 above
				// the ground at the target's z.
				TargetPos.x = Mathf.Clamp(Loon.position.x + MoveAmount.x, -128, 128);
				TargetPos.z = Mathf.Clamp(Loon.position.z + MoveAmount.z, 20, 95);
				TargetPos.y = Mathf.Clamp(Loon.position.y + MoveAmount.y, OutdoorGroundPosition(TargetPos.z) + 7, OutdoorGroundPosition(TargetPos.z) + 44);
				MoveSpeed = Mathf.Abs(Mathf.Cos(Seed * 11.4f * Mathf.Abs(Menus.RandomSeed + Iterations))) * 1.2f;
				Iterations += 1;
			}

			Loon.position = Vector3.Lerp(StartPos, TargetPos, Mathf.SmoothStep(0, 1f, Counter / WaitTime));

			yield return null;
		}
	}

	public virtual void GameCenterHitBalloon(string Message)
	{
		// Message must parse as an int index into Balloons, or int.Parse throws. Hits reported
		// this way pass WasYou false.
		HitBalloon(false, Balloons[int.Parse(Message)].gameObject);
	}

	public virtual void HitBalloon(bool WasYou, GameObject HitObject)
	{
		float AudioMultiplier;
		if (WasYou)
			AudioMultiplier = 1;
		else
			AudioMultiplier = 0.6f;

		// Volume is sqrt(22 / distance) times 1, or times 0.6 for the other player. A pop 22 away
		// plays at 1, and one 88 away at 0.5.
		float AudioVol = 22 / Vector3.Distance(transform.position, HitObject.transform.position);

		FX.pitch = UnityEngine.Random.Range(1.3f, 1.4f);
		FX.PlayOneShot(BalloonPop, AudioMultiplier * Mathf.Sqrt(AudioVol) * 1f);
		// The balloon's tag must be numeric; a tag "2" scores 3.
		Score(WasYou, 1 + int.Parse(HitObject.tag));

		HitObject.SetActive(false);

		// The popped copy takes half the balloon's x scale and its material, then falls via
		// FlatBall. ShatterIndex moves to a new slot per pop.
		ShatteredTargets[ShatterIndex] = (GameObject)Instantiate(PoppedBalloon, HitObject.transform.position, Quaternion.identity);
		ShatteredTargets[ShatterIndex].transform.localScale = new Vector3(1, 1, 1) * HitObject.transform.localScale.x * 0.5f;
		ShatteredTargets[ShatterIndex].renderer.material = HitObject.renderer.material;
		StartCoroutine(FlatBall(ShatteredTargets[ShatterIndex].transform));
		ShatterIndex++;
	}

	public virtual IEnumerator MoveReflexTarget()
	{
		int Iterations = 1;
		bool ShowWhite;
		int State;
		int LastState = 0;
		float Seed;
		ReflexWalkTargetState = 0;

		// The first state is 1 or 2 by the sign of sin(|seed|), and its flares are lit before the
		// loop.
		if (Mathf.Sin(Mathf.Abs(Menus.RandomSeed)) < 0)
			ReflexTargetState = 1;
		else
			ReflexTargetState = 2;

		ReflexFlares0[ReflexTargetState].SetActive(true);
		ReflexFlares1[ReflexTargetState].SetActive(true);
		while (!Menus.GameEnded)
		{
			// LastState holds the previous pass's state. The switch sound for a change plays at
			// the top of the next pass, with no frame between it and the switch.
			if (LastState != ReflexTargetState)
			{
				FX.pitch = UnityEngine.Random.Range(1f, 1.1f);
				FX.PlayOneShot(TrafficSwitch, 0.5f);
			}
			LastState = ReflexTargetState;
			// Iterations / 10 is integer division, so the wait drops a whole second every ten
			// passes. Passes 1 to 9 wait 1.3 to 2.3 s, and the clamp keeps it at least 0.4 s.
			yield return new WaitForSeconds(Mathf.Clamp(2.3f - Iterations / 10 - (Mathf.Cos(Iterations + Mathf.Abs(Menus.RandomSeed)) + 1) / 2, 0.4f, 10));
			Seed = Mathf.Sin(Iterations + Mathf.Abs(Menus.RandomSeed));
			ReflexWalkTargetState = 0;

			ReflexFlares0[0].SetActive(false);
			ReflexFlares0[1].SetActive(false);
			ReflexFlares0[2].SetActive(false);

			ReflexFlares1[0].SetActive(false);
			ReflexFlares1[1].SetActive(false);
			ReflexFlares1[2].SetActive(false);
			ReflexWalkFlare0.SetActive(false);
			ReflexWalkFlare1.SetActive(false);

			// A sine below -0.1 selects state 1, which can also light the walk flares when a
			// second cosine exceeds 0.7. Below 0.8 selects state 2, and the rest selects state 0.
			if (Seed < -0.1f)
			{
				ReflexTargetState = 1;
				if (Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 4.6f + Iterations * 16.4f) > 0.7f)
				{
					FX.pitch = UnityEngine.Random.Range(1f, 1.05f);
					FX.PlayOneShot(TrafficDing, 0.8f);

					ReflexWalkTargetState = 1;
					ReflexWalkFlare0.SetActive(true);
					ReflexWalkFlare1.SetActive(true);
				}
			}
			else if (Seed < 0.8f)
				ReflexTargetState = 2;
			else
				ReflexTargetState = 0;

			Iterations += 1;

			ReflexFlares0[ReflexTargetState].SetActive(true);
			ReflexFlares1[ReflexTargetState].SetActive(true);
		}

		// After the game ends, the light is left in state 0 with the walk flares off.
		ReflexTargetState = 0;
		ReflexWalkTargetState = 0;
		ReflexFlares0[0].SetActive(true);
		ReflexFlares0[1].SetActive(false);
		ReflexFlares0[2].SetActive(false);

		ReflexFlares1[0].SetActive(true);
		ReflexFlares1[1].SetActive(false);
		ReflexFlares1[2].SetActive(false);
		ReflexWalkFlare0.SetActive(false);
		ReflexWalkFlare1.SetActive(false);
	}
}
