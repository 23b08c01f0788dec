/*
 * Resolves each bullet's ray hit by the layer of the object it struck, and runs the scoring and
 * round-end logic around it. GunsHit branches on that layer; most branches credit the player's own
 * shots through ShotHit, push or break the object, play sounds and pass points to Score. OwnerHit
 * decides which objects belong to which shooter from the sign of Menus.RandomSeed and SuiteCenter.
 * Score updates the local tallies and hands the player's points to Menus.GameCenterSend under the
 * name OpponentScore, the same name as the method here that adds received points to ScoreOpp.
 * ObjectiveCompleted ends a round early, using Menus.GameEnded so GameOver starts only once.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
	public virtual IEnumerator FlashHud()
	{
		Color Col = new Color(0.5f,0.5f,0.5f);
		float Increase;
		Increase = default(float);
		// Increase accumulates, so this loop is short: at 60 fps one frame takes Increase to 0.1,
		// which darkens the boxes to 0.5 and pushes HuOffset.z out by 0.03.
		while (Increase < 0.05f)
		{
			Increase = Increase + Time.deltaTime * 6f;
			HuOffset.z = HuOffset.z + Increase * 0.3f;
			Color TheCol = new Color(1f - Increase * 5,1f - Increase * 5,1f - Increase * 5);
			HUAmmoBox.renderer.sharedMaterial.color = TheCol;
			HUBoxOnline.renderer.sharedMaterial.color = TheCol;
			HUBoxPractice.renderer.sharedMaterial.color = TheCol;
			yield return null;
		}
		// This loop never exits by itself; it keeps easing the offset back to 0 and the colour
		// toward the 0.5 grey in Col.
		while(true)
		{
			HuOffset.z = Mathf.Lerp(HuOffset.z, 0, Time.deltaTime * 2f);
			Color ammoColor = HUAmmoBox.renderer.sharedMaterial.color;
			ammoColor.r = Mathf.Lerp(ammoColor.r, Col.r, Time.deltaTime * 10f);
			// Green and blue copy red, so the box stays grey while it fades.
			ammoColor.g = ammoColor.r;
			ammoColor.b = ammoColor.r;
			HUAmmoBox.renderer.sharedMaterial.color = ammoColor;
			// The online and practice boxes mirror the ammo box's colour each frame.
			HUBoxOnline.renderer.sharedMaterial.color = new Color(HUAmmoBox.renderer.sharedMaterial.color.r,HUAmmoBox.renderer.sharedMaterial.color.g,HUAmmoBox.renderer.sharedMaterial.color.b);
			HUBoxPractice.renderer.sharedMaterial.color = HUBoxOnline.renderer.sharedMaterial.color;
			yield return null;
		}
	}

	public virtual IEnumerator ObjectiveCompleted(int Delay)
	{
		// GameEnded is set before the wait, so a second call made during the delay returns here
		// and GameOver is not started twice.
		if (Menus.GameEnded)
		{
			yield break;
		}
		StopCoroutine("RunGame");
		Menus.GameEnded = true;
		yield return new WaitForSeconds(Delay);
		StartCoroutine(GameOver());
	}

	public virtual void GunsHit(BulletInfo Bullet)
	{
		// A ray that struck no collider does nothing.
		if (Bullet.RayHit.collider != null)
		{
			GameObject hitObject = Bullet.RayHit.collider.gameObject;
			int layerIndex = hitObject.layer;
			if (layerIndex == 10)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// Only the shooter's own half of the suite counts; see OwnerHit.
				if (OwnerHit(Bullet.WasYou, hitObject.transform))
				{
					Vector3 chainVelocity = hitObject.rigidbody.velocity;
					// The push is away from the shooter's x plus up to 4 units of random sideways
					// jitter, with a fixed 20 forward.
					chainVelocity.x += (hitObject.transform.position.x - Bullet.Origin.x) * 1 + UnityEngine.Random.Range(-4f, 4f);
					chainVelocity.z += 20;
					hitObject.rigidbody.velocity = chainVelocity;
					bool chainBroken = false;
					Chain chain = (Chain)hitObject.GetComponent(typeof(Chain));
					chain.Damage = chain.Damage + 1;
					// The material index is clamped, so damage beyond the material count keeps the
					// last material.
					hitObject.renderer.material = ChainMats[Mathf.Clamp(chain.Damage, 0, ChainMats.Length - 1)];
					if (Bullet.WasYou)
					{
						// The player's shots break a chain at 6 damage, the opponent's at 4. A
						// parent named "0" is the left chain, any other name the right; only the
						// first break per side sets chainBroken and scores 15, every other hit
						// scores 3.
						if (chain.Damage >= 6)
						{
							if (hitObject.transform.parent.name == "0")
							{
								if (!ChainDestroyedLeftYou)
								{
									chainBroken = true;
								}
								ChainDestroyedLeftYou = true;
							}
							else
							{
								if (!ChainDestroyedRightYou)
								{
									chainBroken = true;
								}
								ChainDestroyedRightYou = true;
							}
							Destroy(hitObject);
						}
						if (chainBroken)
						{
							Score(Bullet.WasYou, 15);
						}
						else
						{
							Score(Bullet.WasYou, 3);
						}
					}
					else
					{
						if (chain.Damage >= 4)
						{
							if (hitObject.transform.parent.name == "0")
							{
								if (!ChainDestroyedLeftOpp)
								{
									chainBroken = true;
								}
								ChainDestroyedLeftOpp = true;
							}
							else
							{
								if (!ChainDestroyedRightOpp)
								{
									chainBroken = true;
								}
								ChainDestroyedRightOpp = true;
							}
							Destroy(hitObject);
						}
						if (chainBroken)
						{
							Score(Bullet.WasYou, 15);
						}
						else
						{
							Score(Bullet.WasYou, 3);
						}
					}
				}
			}
			else if (layerIndex == 11)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// && binds tighter than ||: the player scores only on InstantiatedTargets[0], the
				// opponent only on InstantiatedTargets[1].
				if (Bullet.WasYou && hitObject.transform.root.gameObject == InstantiatedTargets[0] || !Bullet.WasYou && hitObject.transform.root.gameObject == InstantiatedTargets[1])
				{
					float pushScale = 2f;
					// A hit below y -3.5 scores 2 with a quarter-strength push; higher hits score
					// 1 with a double push. An x offset of 3 at scale 2 adds 12, plus up to 16 of
					// jitter.
					if (!(hitObject.transform.position.y >= -3.5f))
					{
						Score(Bullet.WasYou, 2);
						pushScale = 0.25f;
					}
					else
					{
						Score(Bullet.WasYou, 1);
					}
					Vector3 targetVelocity = hitObject.transform.parent.rigidbody.velocity;
					targetVelocity.x += (hitObject.transform.parent.position.x - Bullet.Origin.x) * 2 * pushScale + UnityEngine.Random.Range(-8f, 8f) * pushScale;
					targetVelocity.z += 10 * pushScale;
					hitObject.transform.parent.rigidbody.velocity = targetVelocity;
				}
			}
			else if (layerIndex == 12)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				ShowFragments(Bullet.WasYou, hitObject.transform.position, hitObject.renderer.material);
				float volumeScale = 1f;
				if (!Bullet.WasYou)
				{
					volumeScale = 0.6f;
				}
				FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
				// Block names come from SpawnGuncrafterBlock's material index: GC0 scores 1, GC1
				// scores 3, any other 9. Opponent hits play at 60% volume.
				if (hitObject.name == "GC0")
				{
					Score(Bullet.WasYou, 1);
					FX.PlayOneShot(Ding, 0.7f * volumeScale);
				}
				else if (hitObject.name == "GC1")
				{
					Score(Bullet.WasYou, 3);
					FX.PlayOneShot(Ding, 0.5f * volumeScale);
				}
				else
				{
					Score(Bullet.WasYou, 9);
					FX.PlayOneShot(Ding, 0.4f * volumeScale);
				}
				Destroy(hitObject);
			}
			else if (layerIndex == 14)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				Vector3 diceVelocity = hitObject.transform.parent.rigidbody.velocity;
				diceVelocity.x += (hitObject.transform.position.x - Bullet.Origin.x) * 2 + UnityEngine.Random.Range(-8f, 8f);
				diceVelocity.y += 7;
				diceVelocity.z += 6;
				hitObject.transform.parent.rigidbody.velocity = diceVelocity;
				hitObject.transform.parent.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20));
				string dieName = hitObject.transform.parent.name;
				float pitch;
				// The parent's name picks the pitch: "0" to "3" give 0.9 to 1.2, any other name
				// 1.3.
				if (dieName == "0")
				{
					pitch = 0.9f;
				}
				else if (dieName == "1")
				{
					pitch = 1f;
				}
				else if (dieName == "2")
				{
					pitch = 1.1f;
				}
				else if (dieName == "3")
				{
					pitch = 1.2f;
				}
				else
				{
					pitch = 1.3f;
				}
				float vol;
				if (Bullet.WasYou)
				{
					vol = 0.6f;
				}
				else
				{
					vol = 0.3f;
				}
				// Volume falls with distance: full at 11 units, half at 22.
				float distanceScale = 11f / Vector3.Distance(transform.position, hitObject.transform.position);
				FX.pitch = pitch;
				FX.PlayOneShot(SmallMetalSounds[UnityEngine.Random.Range(0, SmallMetalSounds.Length)], vol * distanceScale);
				foreach (Transform tr in hitObject.transform)
				{
					if (tr.gameObject.layer == 14)
					{
						StartCoroutine(FlashDice(tr.gameObject));
					}
				}
				// The hit object's name is its point value; a name that is not an integer makes
				// int.Parse throw.
				Score(Bullet.WasYou, int.Parse(hitObject.name));
			}
			else if (layerIndex == 28)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// The parent's name is an index; the score is index + 1, paid only while the Flare
				// child is active. The loop stops at the first Flare found.
				int bulbIndex = int.Parse(hitObject.transform.parent.name);
				foreach (Transform bulbPart in hitObject.transform.parent)
				{
					if (bulbPart.name == "Flare")
					{
						if (bulbPart.gameObject.activeInHierarchy)
						{
							Score(Bullet.WasYou, bulbIndex + 1);
							StartCoroutine(HitBulb(bulbPart.gameObject));
						}
						break;
					}
				}
			}
			else if (layerIndex == 16)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// The first hit scores 1, renames the object "L", lights its fuse and launches it;
				// later hits on an "L" score 2 without another launch.
				if (hitObject.name == "L")
				{
					Score(Bullet.WasYou, 2);
				}
				else
				{
					Score(Bullet.WasYou, 1);
					hitObject.name = "L";
					foreach (Transform fireworkPart in hitObject.transform)
					{
						if (fireworkPart.name == "Fuse")
						{
							foreach (Transform fusePart in fireworkPart)
							{
								fusePart.gameObject.SetActive(true);
							}
						}
					}
					FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
					FX.PlayOneShot(FireworkFuse, 10f / Vector3.Distance(transform.position, hitObject.transform.position));
					StartCoroutine(LaunchFirework(hitObject.transform));
				}
			}
			else if (layerIndex == 17)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// Which of InstantiatedTargets[0] and [1] belongs to each shooter flips with the
				// sign of RandomSeed; a seed of 0 matches neither, so nothing scores.
				bool ownUfo = false;
				if (Bullet.WasYou)
				{
					if (hitObject.transform.parent.gameObject == InstantiatedTargets[0] && Menus.RandomSeed < 0)
					{
						ownUfo = true;
						HitUFO(true);
					}
					else if (hitObject.transform.parent.gameObject == InstantiatedTargets[1] && Menus.RandomSeed > 0)
					{
						ownUfo = true;
						HitUFO(false);
					}
				}
				else
				{
					if (hitObject.transform.parent.gameObject == InstantiatedTargets[1] && Menus.RandomSeed < 0)
					{
						ownUfo = true;
						HitUFO(false);
					}
					else if (hitObject.transform.parent.gameObject == InstantiatedTargets[0] && Menus.RandomSeed > 0)
					{
						ownUfo = true;
						HitUFO(true);
					}
				}
				if (ownUfo)
				{
					// A child named "0" scores 2 with a sound; any other part scores 1.
					if (hitObject.name == "0")
					{
						Score(Bullet.WasYou, 2);
						FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
						FX.PlayOneShot(UFOHit, 1f);
					}
					else
					{
						Score(Bullet.WasYou, 1);
					}
				}
			}
			else if (layerIndex == 18)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// The player's own car hit is also sent through GameCenterSend in online modes;
				// the opponent's car hit is played locally only in a sim match.
				if (Bullet.WasYou && hitObject.transform.root.gameObject == InstantiatedTargets[0])
				{
					FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
					FX.PlayOneShot(CarRev, 0.8f);
					StartCoroutine(HitCar(0));
					if (Menus.GameMode > 0 && !Menus.IsSim)
					{
						Menus.GameCenterSend("Camera", "GameCenterHitCar", string.Empty, true);
					}
				}
				else if (!Bullet.WasYou && hitObject.transform.root.gameObject == InstantiatedTargets[1] && Menus.IsSim)
				{
					FX.pitch = UnityEngine.Random.Range(0.95f, 1.25f);
					FX.PlayOneShot(CarRev, 0.6f);
					StartCoroutine(HitCar(1));
				}
			}
			else if (layerIndex == 19)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				hitObject.SetActive(false);
				ShatteredTargets[ShatterIndex] = (GameObject)Instantiate(PlateShatter, hitObject.transform.position, Quaternion.identity);
				// Shatter scale follows the plate's x scale over 0.14, so a 0.14 plate gives a
				// unit-scale shatter.
				ShatteredTargets[ShatterIndex].transform.localScale = new Vector3(1, 1, 1) * hitObject.transform.localScale.x / 0.14f;
				foreach (Transform piece in ShatteredTargets[ShatterIndex].transform)
				{
					piece.localScale = new Vector3(0.12f, 0.12f, 0.12f) * UnityEngine.Random.Range(0.3f, 1.2f);
					piece.rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(8, 14));
					piece.renderer.material = hitObject.renderer.material;
					piece.rigidbody.velocity = new Vector3((hitObject.transform.position.x - Bullet.Origin.x) * 2f + UnityEngine.Random.Range(-30, 30), UnityEngine.Random.Range(0, 15), UnityEngine.Random.Range(10, 30));
					StartCoroutine(DestroyShatterPieces(piece));
				}
				ShatterIndex++;
				PlatesRemaining--;
				// Plates give no points in GameMode 0, but PlatesRemaining still counts down.
				if (Menus.GameMode != 0)
				{
					Score(Bullet.WasYou, int.Parse(hitObject.name));
				}
				if (PlatesRemaining == 0 && !Menus.GameEnded)
				{
					StartCoroutine(ObjectiveCompleted(1));
				}
			}
			else if (layerIndex == 21)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				if (Bullet.WasYou && hitObject == InstantiatedTargets[0])
				{
					// The hit height relative to the object is passed on; the layer 22 branch
					// measures it from the parent and multiplies it by 4.
					StartCoroutine(HitTire(0, Bullet.RayHit.point.y - hitObject.transform.position.y, Bullet.WasYou));
				}
				else if (!Bullet.WasYou && hitObject == InstantiatedTargets[1])
				{
					StartCoroutine(HitTire(1, Bullet.RayHit.point.y - hitObject.transform.position.y, Bullet.WasYou));
				}
			}
			else if (layerIndex == 22)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				if (Bullet.WasYou && hitObject.transform.parent.gameObject == InstantiatedTargets[0])
				{
					StartCoroutine(HitTire(0, (Bullet.RayHit.point.y - hitObject.transform.parent.position.y) * 4f, Bullet.WasYou));
				}
				else if (!Bullet.WasYou && hitObject.transform.parent.gameObject == InstantiatedTargets[1])
				{
					StartCoroutine(HitTire(1, (Bullet.RayHit.point.y - hitObject.transform.parent.position.y) * 4f, Bullet.WasYou));
				}
			}
			else if (layerIndex == 23)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				if (OwnerHit(Bullet.WasYou, hitObject.transform))
				{
					// The root's name is the robot index and the part's name its damage in tenths:
					// a part named "3" removes 0.3 health.
					int robotIndex = int.Parse(hitObject.transform.root.gameObject.name);
					float health = RobotHealth[robotIndex];
					RobotHealth[robotIndex] = RobotHealth[robotIndex] - int.Parse(hitObject.name) * 0.1f;
					Color robotColor = RobotMat[robotIndex].color;
					// Green and blue fall from 1 at full health to 0.5 at zero, tinting the
					// material red.
					robotColor.g = 0.5f + RobotHealth[robotIndex] * 0.5f;
					robotColor.b = 0.5f + RobotHealth[robotIndex] * 0.5f;
					RobotMat[robotIndex].color = robotColor;
					// The kill bonus of 10 is paid only on the hit that takes health from above 0
					// to 0 or below; every other hit scores the part's own value.
					if (health > 0 && !(RobotHealth[robotIndex] > 0))
					{
						Score(Bullet.WasYou, 10);
						StartCoroutine(KilledRobot(hitObject));
						FX.pitch = UnityEngine.Random.Range(0.95f, 1.15f);
						if (Bullet.WasYou)
						{
							FX.PlayOneShot(RobotDying, 0.8f);
						}
						else
						{
							FX.PlayOneShot(RobotDying, 0.5f);
						}
					}
					else
					{
						Score(Bullet.WasYou, int.Parse(hitObject.name));
					}
				}
			}
			else if (layerIndex == 24)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// The balloon is handled locally for the player's shots, and for the opponent's
				// only in a sim match.
				if (Bullet.WasYou || Menus.IsSim)
				{
					HitBalloon(Bullet.WasYou, hitObject);
				}
				if (Bullet.WasYou && Menus.GameMode > 0 && !Menus.IsSim)
				{
					Menus.GameCenterSend("Camera", "GameCenterHitBalloon", hitObject.name, true);
				}
			}
			else if (layerIndex == 25)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				Score(Bullet.WasYou, 1);
			}
			else if (layerIndex == 26)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// State 1 scores 2 when ReflexWalkTargetState is 1, else 1; state 2 costs a point;
				// other states score nothing.
				if (ReflexTargetState == 1)
				{
					if (ReflexWalkTargetState == 1)
					{
						Score(Bullet.WasYou, 2);
					}
					else
					{
						Score(Bullet.WasYou, 1);
					}
				}
				else if (ReflexTargetState == 2)
				{
					Score(Bullet.WasYou, -1);
				}
			}
			else if (layerIndex == 15)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// The offset is measured from the object's origin. Within 0.1 of (0, 1.61) is a
				// bullseye worth 8.
				Vector3 offset = Bullet.RayHit.point - hitObject.transform.position;
				Vector2 ringStep = new Vector2(0.23255815f, 0.14900662f);
				if (!(Mathf.Pow(offset.x, 2f) + Mathf.Pow(offset.y - 1.61f, 2f) >= 0.01f))
				{
					Score(Bullet.WasYou, 8);
				}
				else
				{
					int ring = 1;
					while (ring < 5)
					{
						// Ring n needs |x| below n * ringStep.x, |y| below n * ringStep.y and a
						// point inside a circle of radius n * ringStep.x centred at |y| = n *
						// ringStep.y / 2. An offset of (0.1, 0.1) passes ring 1 and scores 3;
						// rings 3 and 4 score 1, and beyond ring 4 nothing scores.
						if (!(Mathf.Abs(offset.x) >= ring * ringStep.x) && !(Mathf.Abs(offset.y) >= ring * ringStep.y) && !(Mathf.Pow(offset.x, 2f) + Mathf.Pow(Mathf.Abs(offset.y) - ring * ringStep.y / 2, 2f) >= Mathf.Pow(ring * ringStep.x, 2f)))
						{
							if (ring == 1)
							{
								Score(Bullet.WasYou, 3);
							}
							else if (ring == 2)
							{
								Score(Bullet.WasYou, 2);
							}
							else
							{
								Score(Bullet.WasYou, 1);
							}
							return;
						}
						ring++;
					}
				}
			}
			else if (layerIndex == 20)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// Modes below 0 skip the ownership check.
				if (Menus.GameMode < 0 || OwnerHit(Bullet.WasYou, hitObject.transform))
				{
					// SlotMachineState cycles 0 to 3: state 0 starts the machine with a value
					// derived from the seed and SlotIterations, so starts differ but repeat for
					// the same seed; states 1 to 3 each stop a wheel.
					if (SlotMachineState == 0)
					{
						SlotIterations++;
						hitObject.transform.parent.gameObject.SendMessage("StartMachine", Mathf.Cos(Mathf.Abs(Menus.RandomSeed) * 13.5f + SlotIterations * 8.5f));
					}
					else
					{
						hitObject.transform.parent.gameObject.SendMessage("StopWheel");
					}
					SlotMachineState++;
					if (SlotMachineState == 4)
					{
						SlotMachineState = 0;
					}
				}
			}
			else if (layerIndex == 29)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				Score(Bullet.WasYou, 1);
				hitObject.SetActive(false);
				if (Bullet.WasYou)
				{
					// ExtraGoldEarned is added to the round's gold in GameOver before any
					// doubling.
					ExtraGoldEarned++;
					CoinAudio.Play();
				}
			}
			else if (layerIndex == 30)
			{
				if (Bullet.WasYou)
				{
					ShotHit();
				}
				// Renaming the parent "H" lets only the first hit open it; these hits score
				// nothing.
				if (hitObject.transform.parent.name != "H")
				{
					foreach (Transform part in hitObject.transform.parent)
					{
						if (part.name == "Top")
						{
							StartCoroutine(MoveOyster(part));
							break;
						}
					}
					hitObject.transform.parent.name = "H";
				}
			}
		}
	}

	/// <summary>
	/// With a negative seed the player owns x below SuiteCenter and the opponent x above it; a
	/// positive seed swaps them. A point exactly on SuiteCenter, or a seed of 0, belongs to
	/// neither.
	/// </summary>
	public virtual bool OwnerHit(bool WasYou, Transform HitObject)
	{
		if (WasYou)
		{
			if (Menus.RandomSeed < 0 && !(HitObject.position.x >= SuiteCenter) || Menus.RandomSeed > 0 && !(HitObject.position.x <= SuiteCenter))
			{
				return true;
			}
		}
		else
		{
			if (Menus.RandomSeed > 0 && !(HitObject.position.x >= SuiteCenter) || Menus.RandomSeed < 0 && !(HitObject.position.x <= SuiteCenter))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void OpponentScore(string Data)
	{
		var points = int.Parse(Data);
		// Received points are clamped so the total stays between 0 and 999999.
		ScoreOpp = Mathf.Clamp(ScoreOpp + points, 0, 999999);
		ScoreValueOpp.text = ScoreOpp.ToString();
	}

	/// <summary>
	/// The clamp keeps a total from dropping below 0, but a negative amount such as the -1 above is
	/// still sent and shown in full.
	/// </summary>
	public virtual void Score(bool WasYou, int Points)
	{
		if (WasYou)
		{
			ScoreYou = Mathf.Clamp(ScoreYou + Points, 0, 999999);
			ScoreValueYou.text = ScoreYou.ToString();
			if (Menus.GameMode > 0 && !Menus.IsSim)
			{
				Menus.GameCenterSend("Camera", "OpponentScore", Points.ToString(), true);
			}
		}
		else
		{
			// Outside a sim match the opponent's points are not counted here; they arrive through
			// OpponentScore.
			if (Menus.GameMode > 0 && Menus.IsSim)
			{
				ScoreOpp = Mathf.Clamp(ScoreOpp + Points, 0, 999999);
				ScoreValueOpp.text = ScoreOpp.ToString();
			}
		}
		if (WasYou)
		{
			StartCoroutine(Guns.ShowPoints(Points));
		}
	}

	public virtual void MatchPrefixGenerate()
	{
		// Three commas separate the gun from the level.
		Menus.MatchPrefix = Guns.CurrentGun.ToString() + ",,," + Menu.Level().ToString();
	}

	public virtual void MatchPrefixOpponent(UnityScript.Lang.Array OpponentPrefix)
	{
		// The opponent's gun sound and level are taken only in GameMode 0; element 0 is a gun
		// index, element 1 the level.
		if (Menus.GameMode == 0)
		{
			Guns.OppGunSource.clip = Guns.AllGuns[int.Parse(OpponentPrefix[0].ToString())].Fire;
			OpponentLevel = int.Parse(OpponentPrefix[1].ToString());
		}
	}

	public virtual IEnumerator CameraSway()
	{
		Vector2 CameraSway;
		CameraSway = default(Vector2);
		while(true)
		{
			CameraSway.x = CameraSway.x + 1.2f * Time.deltaTime * 1f;
			CameraSway.y = CameraSway.y + 0.8f * Time.deltaTime * 1f;
			// The two phases advance at 1.2 and 0.8 rad/s, so pitch and yaw each swing ±3 degrees,
			// with periods of about 5.2 s and 7.9 s, around a yaw of 340.
			var CameraSwayUsable = new Vector2(Mathf.Sin(CameraSway.x) * 3f, Mathf.Sin(CameraSway.y) * 3f) * 1f;
			transform.eulerAngles = new Vector3(0 + CameraSwayUsable.x, 340 + CameraSwayUsable.y, 0);
			yield return null;
		}
	}

	public virtual IEnumerator FakeFindMatch()
	{
		float Counter;
		Counter = default(float);
		var IncreaseSpeed = UnityEngine.Random.Range(0.0f, 100f);
		float GamesFound;
		GamesFound = default(float);
		int MatchesFound;
		MatchesFound = default(int);
		var InitialPause = UnityEngine.Random.Range(0.1f, 1f);
		// The integer Random.Range excludes its max, so the target is 2 to 4.
		var MatchesToFind = UnityEngine.Random.Range(2, 5);
		FindMatchText.text = "0/0";
		var MatchDelay = UnityEngine.Random.Range(InitialPause, 1.5f);
		var ChangeSpeedDelay = UnityEngine.Random.Range(InitialPause, 1f);
		while (MatchesFound < MatchesToFind)
		{
			Counter = Counter + Time.deltaTime;
			// Nothing changes before InitialPause. After it, each count in MatchesFound comes 0 to
			// 2 s after the last, and GamesFound grows at a random rate of 0 to 100 per second,
			// redrawn every 0 to 0.5 s.
			if (!(Counter <= InitialPause))
			{
				if (!(Counter <= MatchDelay))
				{
					MatchesFound++;
					MatchDelay = Counter + UnityEngine.Random.Range(0f, 2f);
				}
				if (!(Counter <= ChangeSpeedDelay))
				{
					ChangeSpeedDelay = Counter + UnityEngine.Random.Range(0f, 0.5f);
					IncreaseSpeed = UnityEngine.Random.Range(0f, 100f);
				}
				GamesFound = GamesFound + IncreaseSpeed * Time.deltaTime;
			}
			// The text reads found matches, then the rounded games total; the loop ends once
			// MatchesFound reaches its target.
			FindMatchText.text = MatchesFound.ToString() + "/" + Mathf.Round(GamesFound).ToString();
			yield return null;
		}
	}
}
