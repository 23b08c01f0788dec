/*
 * Animates the targets of four timed minigames from coroutines that each loop once per frame or
 * per wave: two cars placed along a track by CarProgresses, two tires lifted by TireProgresses,
 * moles raised and lowered on a schedule, and robots spawned in pairs. All of them move objects
 * held in InstantiatedTargets. The schedule choices come from sine and cosine of a wave counter
 * plus Menus.RandomSeed, not from Random. Completion is signalled by starting ObjectiveCompleted.
 * The PlayMoleSound and PlayRobotLanding flags let one sound play for a group of targets started
 * together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Random=UnityEngine.Random;


public partial class Game : MonoBehaviour{

	/// <summary>
	/// Index 0 is the player's car and index 1 the opponent's. A score is progress/5*100/101,
	/// rounded: progress 540 gives 106.9, so 107, and progress 1010 gives 200.
	/// </summary>
	IEnumerator CarMoveTimer(){
		int direction;
		float xcenter;
		int i;
		
	
		CarAudio.volume=0;
		CarAudio.Play();
		FX.pitch=Random.Range(0.95f,1.25f);
		FX.PlayOneShot(CarStart,0.8f);

		StartCoroutine(Menu.FadeAudio(CarAudio,0.4f,1));
		
		while(true){
			float[] t=new float[2];
			t[0]=CarProgresses[0];
			t[1]=CarProgresses[1];
			ScoreYou=(int)Mathf.Round(CarProgresses[0]/5*100/101f);
			ScoreOpp=(int)Mathf.Round(CarProgresses[1]/5*100/101f);
			ScoreValueYou.text=ScoreYou.ToString();
			ScoreValueOpp.text=ScoreOpp.ToString();
			for (i=0; i<CarProgresses.Length; i=i+1){
				// Past 540 the car is on its return leg. t folds the progress back, so 600 becomes
				// 480, and direction -1 mirrors x. Once the folded value drops below 70, which is
				// progress above 1010, objective 0 is started.
				if (CarProgresses[i]>540){
					t[i]= (2*540)-CarProgresses[i];
					if (t[i]<70){
						StartCoroutine(ObjectiveCompleted(0));
					}
					direction=-1;
				}
				else{
					direction=1;
				}
				
				// The sign of Menus.RandomSeed picks which side of SuiteCenter each lane lies on,
				// and the two cars always take opposite sides.
				if (i==0){
				 xcenter=(SuiteCenter)+SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				else{
				 xcenter=(SuiteCenter)-SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}	
				int x;
				for (x=0; x<4; x=x+1){
					if (i==0){
						// The wheels turn 5 degrees per unit of progress.
						CarWheels0[x].localEulerAngles=new Vector3(CarProgresses[i]*5,0,0);
					}
					else{
						
						CarWheels1[x].localEulerAngles=new Vector3(CarProgresses[i]*5,0,0);
					}
				}
				InstantiatedTargets[i].transform.position= new Vector3((CarPosition(t[i],direction).x*direction)+xcenter,CarPosition(t[i],direction).y,CarPosition(t[i],direction).z);
				Quaternion oldrot=InstantiatedTargets[i].transform.rotation;
				// The car faces the track point 0.05 further on at its own height, gets a fixed
				// pitch of -7.37 degrees, and then moves only a deltaTime*10 fraction of the way
				// from its previous rotation, which smooths its turns.
				InstantiatedTargets[i].transform.LookAt(new Vector3((CarPosition(t[i]+0.05f*direction,direction).x*direction)+xcenter,InstantiatedTargets[i].transform.position.y,CarPosition(t[i]+0.05f*direction,direction).z));
				InstantiatedTargets[i].transform.Rotate(new Vector3(-7.37f,0,0));
				Quaternion newrot=InstantiatedTargets[i].transform.rotation;
				InstantiatedTargets[i].transform.rotation=Quaternion.Lerp(oldrot,newrot,Time.deltaTime*10);
				
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Each tire climbs while its progress is below 50. At 50 or more, DropTire starts once per
	/// tire, kept to one by the done flags, and objective 1 is started.
	/// </summary>
	IEnumerator TireMoveTimer(){
		bool[] done=new bool[2];
		float xoffset;
		
		
		while(true){
			for (int i=0; i<TireProgresses.Length; i=i+1){
				if (i==0){
					xoffset=SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				else{
					xoffset=-SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				if (TireProgresses[i]>=50){
					if (!done[i]){
						done[i]=true;
						
						StartCoroutine(DropTire(InstantiatedTargets[i].transform));
						
					}
					StartCoroutine(ObjectiveCompleted(1));
				}
				else{
					// z is 14 plus progress, and the height is the ground at that z plus 4.63 plus
					// 0.09 per unit. Progress 20 gives z 34 and a height of ground(34)+6.43.
					InstantiatedTargets[i].transform.position=new Vector3(SuiteCenter+xoffset,OutdoorGroundPosition(14+TireProgresses[i])+3.13f+1.5f+TireProgresses[i]*0.09f,14+TireProgresses[i]);
				}
			}
			yield return null;
		}
	}

	IEnumerator MoleTimer(){
		float starttime=Time.time;
		int wave=1;
		int chosenmole;
		while (true){
			// The gap is 0.5 to 2.5 seconds, scaled by (58-elapsed)/40. That factor falls from
			// 1.45 at the start to 0.5 at 38 seconds, when the loop ends.
			yield return new WaitForSeconds((0.5f+Mathf.Abs(Mathf.Sin(wave+Mathf.Abs(Menus.RandomSeed)))*2)*(58-(Time.time-starttime))/40.0f);
			if (Time.time-starttime>38){
				break;
			}
			wave+=1;
			// Floor of |sin|*4.99 gives a slot from 0 to 4. Slots 0 to 3 pick the mole with the
			// same index, and slot 4 picks mole 5.
			int potentialmole=(int)Mathf.Floor(Mathf.Abs(Mathf.Sin(wave+Mathf.Abs(Menus.RandomSeed)))*4.99f);
			chosenmole=0;
			if (potentialmole==0){
				chosenmole=0;
			}
			if (potentialmole==1){
				chosenmole=1;
			}
			if (potentialmole==2){
				chosenmole=2;
			}
			if (potentialmole==3){
				chosenmole=3;
			}
			if (potentialmole==4){
				chosenmole=5;
			}
			// Rerolls, one a frame, until the chosen mole is back at its base height.
			while (InstantiatedTargets[chosenmole].transform.position.y>MoleStartingHeights[chosenmole]){
				wave+=1;
				potentialmole=(int)Mathf.Floor(Mathf.Abs(Mathf.Sin(wave+Mathf.Abs(Menus.RandomSeed)))*4.99f);
				if (potentialmole==0){
					chosenmole=0;
				}
				if (potentialmole==1){
					chosenmole=1;
				}
				if (potentialmole==2){
					chosenmole=2;
				}
				if (potentialmole==3){
					chosenmole=3;
				}
				if (potentialmole==4){
					chosenmole=5;
				} 
				yield return null;
			}
			// Only the first RaiseMole started after this flag is set plays a sound, so paired
			// moles make one sound.
			PlayMoleSound=true;
			
			// How long the mole stays up comes from a cosine of the wave, scaled by the same
			// shrinking time factor. Slot 3 raises moles 3 and 4 together, and slot 4 raises 5 and
			// 6.
			float t=Mathf.Abs(Mathf.Cos(wave*3.7f+Mathf.Abs(Menus.RandomSeed)*1.9f))*2*(58-(Time.time-starttime))/40.0f;
			if (potentialmole==0){
				StartCoroutine(RaiseMole(0,t));
			}
			else if (potentialmole==1){
				StartCoroutine(RaiseMole(1,t));
			}
			else if (potentialmole==2){
				StartCoroutine(RaiseMole(2,t));
			}
			else if (potentialmole==3){
				StartCoroutine(RaiseMole(3,t));
				StartCoroutine(RaiseMole(4,t));
			}
			else{
				StartCoroutine(RaiseMole(5,t));
				StartCoroutine(RaiseMole(6,t));
			}
		}
	}
	/// <summary>
	/// The mole rises at 10 units a second until it is 5.1 above its base, waits RaiseTime, then
	/// sinks at 10 units a second. At the end its height is set to the base exactly. The sound
	/// volume is 15 divided by the distance from this object, so nearer moles are louder.
	/// </summary>
	IEnumerator RaiseMole(int ChosenMole,float RaiseTime){
		Transform target=InstantiatedTargets[ChosenMole].transform;
		Vector3 pos;
		if (PlayMoleSound){
			PlayMoleSound=false;
			FX.pitch=Random.Range(1,1.2f);
			FX.PlayOneShot(MoleSounds[Random.Range(0,MoleSounds.Length)],15.0f/Vector3.Distance(transform.position,target.position));
		}
		while(target.position.y<MoleStartingHeights[ChosenMole]+5.1f){
			pos=target.position;
			pos.y=Mathf.Clamp(target.position.y+10*Time.deltaTime,-9999,MoleStartingHeights[ChosenMole]+5.1f);
			target.position=pos;
			yield return null;
		}
		yield return new WaitForSeconds(RaiseTime);
		while(target.position.y>MoleStartingHeights[ChosenMole]){
			pos=target.position;
			pos.y=Mathf.Clamp(target.position.y-10*Time.deltaTime,MoleStartingHeights[ChosenMole],99999);
			target.position=pos;
			yield return null;
		}
		pos=target.position;
		pos.y=MoleStartingHeights[ChosenMole];
		target.position=pos;
	}

	IEnumerator RobotPopper(){
		int RobInd=0;
		int MatInd=0;
		int Goal=0;
		float starttime=Time.time;
		int wave=1;
		while (true){
			// Each wave places a pair of robots below ground at y -12 on either side of the suite.
			// Each robot is named with its material index, its health is reset to 1, and its
			// Robot2 child gets a white material.
			InstantiatedTargets[RobInd].transform.position= new Vector3(SuiteCenter-SuiteOffset,-12,57);
			InstantiatedTargets[RobInd+1].transform.position= new Vector3(SuiteCenter+SuiteOffset,-12,57);
			InstantiatedTargets[RobInd].transform.eulerAngles= new Vector3(0,180,0);
			InstantiatedTargets[RobInd+1].transform.eulerAngles= new Vector3(0,180,0);
			InstantiatedTargets[RobInd].name=MatInd.ToString();
			InstantiatedTargets[RobInd+1].name=(MatInd+1).ToString();
			RobotHealth[MatInd]=1;
			RobotHealth[MatInd+1]=1;
			for (int i=0; i<2; i=i+1){
				foreach (Transform t in InstantiatedTargets[RobInd+i].transform){
					if (t.name=="Robot2"){
						t.gameObject.renderer.material=RobotMat[MatInd+i];
						RobotMat[MatInd+i].color=new Color(1,1,1);
					}
				}
			}
			
			// Goal rises by one for every 10 seconds elapsed, up to 3.
			if (!(Time.time-starttime>=10)){
				Goal=0;
			}
			else if (!(Time.time-starttime>=20)){
				Goal=1;
			}
			else if (!(Time.time-starttime>=30)){
				Goal=2;
			}
			else{
				Goal=3;
			}
			float Intensity=Mathf.Abs(Mathf.Sin(wave+Mathf.Abs(Menus.RandomSeed)));
			wave+=1;
			PlayRobotLanding=true;
			StartCoroutine(RobotWalkOn(InstantiatedTargets[RobInd].transform,MatInd,Goal,Intensity));
			StartCoroutine(RobotWalkOn(InstantiatedTargets[RobInd+1].transform,MatInd+1,Goal,Intensity));
			FX.pitch=Random.Range(0.95f,1.15f);
			FX.PlayOneShot(RobotGrind,0.8f);
			
			MatInd+=2;
			// Both indexes go up by two and wrap the same way, so they stay equal. With 6 health
			// slots they run 0, 2, 4 and then wrap to 0.
			if (MatInd>=RobotHealth.Length-1){
				MatInd=0;
			}
			RobInd+=2;
			if (RobInd>=RobotHealth.Length-1){
				RobInd=0;
			}
			
			// The wait is 6.25 seconds at Goal 0 and 1.75 seconds at Goal 3.
			yield return new WaitForSeconds(1+(3.5f-Goal)*1.5f);
			
			wave+=1;
			// This is checked after the wait, so no wave is spawned once more than 37 seconds have
			// passed.
			if (Time.time-starttime>37){
				break;
			}
			
		}
	}
		
}
