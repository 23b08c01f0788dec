using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Random=UnityEngine.Random;


public partial class Game : MonoBehaviour{

	IEnumerator Start()
	{
		float height;
		float delta;
		float cmax;
		Vector2[] targetpositions = new Vector2[2];
		Vector2 randcenter;
		float starttime;
		float t;
		int i;
		float tt;
		Transform[] targs;

		i=0;
		tt=0;
		randcenter=Vector2.zero;
		height=InstantiatedTargets[0].transform.position.z;
		delta=InstantiatedTargets[1].transform.position.z;

		starttime=Time.time;
		t=0;
		cmax=0;
		targs= new Transform[] {InstantiatedTargets[0].transform,InstantiatedTargets[1].transform};
		UFOAudio.volume=0;
		UFOAudio.Play();
		StartCoroutine(Menu.FadeAudio(UFOAudio,0.4f,1));
		while (true){
			t+=Time.deltaTime;
			tt+=Time.deltaTime;
			if (t>cmax){
				// Leg length is 0.3 plus up to 2 scaled by (50 - elapsed)/40, clamped to 0.5..8
				// seconds; at 10 s elapsed and a full sine this gives 2.3 s, and after 50 s the
				// scale turns negative so the clamp holds it at 0.5.
				cmax=0.3f+Mathf.Abs(Mathf.Sin(Mathf.Abs(Menus.RandomSeed)*12.4f+(i*47.1f)))*2*(50-(Time.time-starttime))/40.0f;
				cmax=Mathf.Clamp(cmax,0.5f,8);

				// Each leg lerps from a fixed snapshot, so the start points are taken only when t
				// resets.
				targetpositions[0]= new Vector2(targs[0].position.x, targs[0].position.z);
				targetpositions[1]= new Vector2(targs[1].position.x, targs[1].position.z);
			   // tt is never reset, so the sideways offset stays 0 for the first 3 seconds and
			   // then changes every leg.
			   if (tt>3){
			   randcenter.x=Mathf.Cos(Mathf.Abs(Menus.RandomSeed)*14.4f+(i*13.1f))*5;
				}
			   randcenter.y=36+Mathf.Sin(Mathf.Abs(Menus.RandomSeed)*7.40f+(i*23.1f))*4;	
				t=0;
				i+=1;
			}
			
			Vector3 pos0=targs[0].position;
			Vector3 pos1=targs[1].position;
			pos0.x=Mathf.Lerp(targetpositions[0].x,SuiteCenter-(SuiteOffset)-3+randcenter.x,Mathf.SmoothStep(0,1,t/cmax));
			pos1.x=Mathf.Lerp(targetpositions[1].x,SuiteCenter+(SuiteOffset)+3+randcenter.x,Mathf.SmoothStep(0,1,t/cmax));
			pos0.z=Mathf.Lerp(targetpositions[0].y,randcenter.y,Mathf.SmoothStep(0,1,t/cmax));
			pos1.z=Mathf.Lerp(targetpositions[1].y,randcenter.y,Mathf.SmoothStep(0,1,t/cmax));
			targs[0].position=pos0;
			targs[1].position=pos1;
			
			// The height lerps from the current y each frame, so it eases in rather than following
			// the leg's curve exactly.
			pos0.y=Mathf.Lerp(pos0.y,OutdoorGroundPosition(InstantiatedTargets[0].transform.position.z)+Mathf.Abs(Mathf.Sin(targetpositions[0].y)*20)  ,Mathf.SmoothStep(0,1,t/cmax));
			targs[0].position=pos0;
			
			// The right saucer copies the left one's height so both always hover level.
			pos1.y=targs[0].position.y;
			targs[1].position=pos1;
			

			// Negative speeds clamp to 0, so a saucer always spins at least 14 degrees per second.
			targs[0].Rotate(Vector3.up*((Mathf.Clamp(LeftUFOSpeed,0,9999)*0.4f)+7)*Time.deltaTime*2);
			targs[1].Rotate(Vector3.up*((Mathf.Clamp(RightUFOSpeed,0,9999)*0.4f)+7)*Time.deltaTime*2);
			
			// While above -4 the speed decays 10 per second down to -12; once below, it is zeroed
			// and the level is pinned at -4.
			if (height>-4){
				LeftUFOSpeed=Mathf.Clamp(LeftUFOSpeed-Time.deltaTime*10,-12,9999);
			}
			else{
				if (!(height>=-4)){
				   LeftUFOSpeed=0;
				   height=-4;
				}
			}
			
			if (delta>-4){
				RightUFOSpeed=Mathf.Clamp(RightUFOSpeed-Time.deltaTime*10,-12,9999);
			}
			else{
				if (!(delta>=-4)){
				   RightUFOSpeed=0;
				   delta=-4;
				}
			}
			height+=LeftUFOSpeed*Time.deltaTime;
			delta+=RightUFOSpeed*Time.deltaTime;
			
			yield return null;
		}
		
	}
	
	IEnumerator CarMoveTimer(){
		int carind;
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
			// Example: progress 540 gives 540/5*100/101, about 106.9, which rounds to 107.
			ScoreYou=(int)Mathf.Round(CarProgresses[0]/5*100/101f);
			ScoreOpp=(int)Mathf.Round(CarProgresses[1]/5*100/101f);
			ScoreValueYou.text=ScoreYou.ToString();
			ScoreValueOpp.text=ScoreOpp.ToString();
			for (i=0; i<CarProgresses.Length; i=i+1){
				// Past 540 the car drives back over the track: position is 1080 - progress and x
				// is mirrored.
				if (CarProgresses[i]>540){
					t[i]= (2*540)-CarProgresses[i];
					if (t[i]<70){
						StartCoroutine(ObjectiveCompleted(0));
					}
					carind=-1;
				}
				else{
					carind=1;
				}
				
				if (i==0){
				 // The sign of the seed decides which side each player's car runs on.
				 xcenter=(SuiteCenter)+SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				else{
				 xcenter=(SuiteCenter)-SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}	
				int x;
				for (x=0; x<4; x=x+1){
					if (i==0){
						CarWheels0[x].localEulerAngles=new Vector3(CarProgresses[i]*5,0,0);
					}
					else{
						
						CarWheels1[x].localEulerAngles=new Vector3(CarProgresses[i]*5,0,0);
					}
				}
				InstantiatedTargets[i].transform.position= new Vector3((CarPosition(t[i],carind).x*carind)+xcenter,CarPosition(t[i],carind).y,CarPosition(t[i],carind).z);
				Quaternion oldrot=InstantiatedTargets[i].transform.rotation;
				// Faces a point 0.05 ahead in the direction of travel at the car's own height,
				// then tilts; the lerp below smooths the turn.
				InstantiatedTargets[i].transform.LookAt(new Vector3((CarPosition(t[i]+0.05f*carind,carind).x*carind)+xcenter,InstantiatedTargets[i].transform.position.y,CarPosition(t[i]+0.05f*carind,carind).z));
				InstantiatedTargets[i].transform.Rotate(new Vector3(-7.37f,0,0));
				Quaternion newrot=InstantiatedTargets[i].transform.rotation;
				InstantiatedTargets[i].transform.rotation=Quaternion.Lerp(oldrot,newrot,Time.deltaTime*10);
				
			}
			yield return null;
		}
	}
	
	IEnumerator TimerWaver(){
		bool[] done=new bool[2];
		float carind;
		
		
		while(true){
			for (int i=0; i<TireProgresses.Length; i=i+1){
				if (i==0){
					carind=SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				else{
					carind=-SuiteOffset*Mathf.Sign(Menus.RandomSeed);
				}
				// done[] drops each tire only once, but the objective coroutine is started on
				// every frame at or above 50.
				if (TireProgresses[i]>=50){
					if (!done[i]){
						done[i]=true;
						
						StartCoroutine(DropTire(InstantiatedTargets[i].transform));
						
					}
					StartCoroutine(ObjectiveCompleted(1));
				}
				else{
					InstantiatedTargets[i].transform.position=new Vector3(SuiteCenter+carind,OutdoorGroundPosition(14+TireProgresses[i])+3.13f+1.5f+TireProgresses[i]*0.09f,14+TireProgresses[i]);
				}
			}
			yield return null;
		}
	}

	IEnumerator ScoreTimer(int Index,float Amount,bool WasYou){
		// Points are awarded up front: Amount 10 becomes 6 and scores 12. The roll then lasts
		// |Amount|/1.5 seconds; zero skips both loops.
		Amount=Amount*0.6f;
		Score(WasYou,(int)Mathf.Round(Amount*2));
		if (Amount>0){
			while(Amount>0){
				Amount=Amount-Time.deltaTime*1.5f;
				TireProgresses[Index]=TireProgresses[Index]+Amount*Time.deltaTime*2.5f;
				InstantiatedTargets[Index].transform.Rotate(new Vector3(Amount,0,0));
				yield return null;
			}
		}
		else{
			while(Amount<0){
				Amount=Amount+Time.deltaTime*1.5f;
				TireProgresses[Index]=TireProgresses[Index]+Amount*Time.deltaTime*2.5f;
				InstantiatedTargets[Index].transform.Rotate(new Vector3(Amount,0,0));
				yield return null;
			}
		}
	}
	
	IEnumerator MoleTimer(){
		float starttime=Time.time;
		int careermode=1;
		int chosenmole;
		while (true){
			// Wait is (0.5 to 2.5) scaled by (58 - elapsed)/40, so pops come faster over time, and
			// they stop after 38 s.
			yield return new WaitForSeconds((0.5f+Mathf.Abs(Mathf.Sin(careermode+Mathf.Abs(Menus.RandomSeed)))*2)*(58-(Time.time-starttime))/40.0f);
			if (Time.time-starttime>38){
				break;
			}
			careermode+=1;
			// 4.99 keeps the result in 0..4. Choice 4 maps to mole 5 because choices 3 and 4 each
			// raise a pair (3+4, 5+6).
			int potentialmole=(int)Mathf.Floor(Mathf.Abs(Mathf.Sin(careermode+Mathf.Abs(Menus.RandomSeed)))*4.99f);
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
			// Rerolls until the chosen mole is back at its base height.
			while (InstantiatedTargets[chosenmole].transform.position.y>MoleStartingHeights[chosenmole]){
				careermode+=1;
				potentialmole=(int)Mathf.Floor(Mathf.Abs(Mathf.Sin(careermode+Mathf.Abs(Menus.RandomSeed)))*4.99f);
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
			}
			// Only the first RaiseMole to run plays the sound and clears this flag, so a pair
			// gives one sound.
			PlayMoleSound=true;
			
			float t=Mathf.Abs(Mathf.Cos(careermode*3.7f+Mathf.Abs(Menus.RandomSeed)*1.9f))*2*(58-(Time.time-starttime))/40.0f;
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
		// Snaps exactly to the base so the y > base check in MoleTimer sees the mole as down.
		pos=target.position;
		pos.y=MoleStartingHeights[ChosenMole];
		target.position=pos;
	}

	IEnumerator RobotPopper(){
		int RobInd=0;
		int MatInd=0;
		int Goal=0;
		float starttime=Time.time;
		int careermode=1;
		while (true){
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
			float Intensity=Mathf.Abs(Mathf.Sin(careermode+Mathf.Abs(Menus.RandomSeed)));
			careermode+=1;
			PlayRobotLanding=true;
			StartCoroutine(SlideRobot(InstantiatedTargets[RobInd].transform,MatInd,Goal,Intensity));
			StartCoroutine(SlideRobot(InstantiatedTargets[RobInd+1].transform,MatInd+1,Goal,Intensity));
			FX.pitch=Random.Range(0.95f,1.15f);
			FX.PlayOneShot(RobotGrind,0.8f);
			
			MatInd+=2;
			// Wraps before a pair would run past the end; RobInd uses the same bound, so
			// InstantiatedTargets needs at least as many entries.
			if (MatInd>=RobotHealth.Length-1){
				MatInd=0;
			}
			RobInd+=2;
			if (RobInd>=RobotHealth.Length-1){
				RobInd=0;
			}
			
			// Goal 0 waits 6.25 s and Goal 3 waits 1.75 s.
			yield return new WaitForSeconds(1+(3.5f-Goal)*1.5f);
			
			careermode+=1;
			if (Time.time-starttime>37){
				break;
			}
			
		}
	}
		
}
