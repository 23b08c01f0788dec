/*
 * Coroutine state machines for Menus, one generator class per routine, each with an Enumerator
 * whose MoveNext runs one step per call. A _state of 1 means finished, and YieldDefault(n) or
 * Yield(n, value) records n as the point to resume at while handing the caller a frame wait, a
 * WaitForSeconds or a WWW to finish. Fields on each Enumerator carry locals from one step to the
 * next. The routines cover controller navigation of menu buttons, the loading pulse, the
 * leaderboard fetch, prize claims, matchmaking and match reports. They also run a rematch flow in
 * which a simulated opponent answers after random delays.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityScript.Lang;

public partial class Menus  {
	internal sealed partial class CheckControllerGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public CheckControllerGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.CheckControllerGenerator.Enumerator(self);
			}
		internal sealed partial class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			/// <summary>
			/// stepX and stepY hold the move direction as -1, 0 or 1; i is the loop index kept
			/// across steps.
			/// </summary>
			internal int stepX, stepY, i;

			/// <summary>
			/// Buttons lying beyond the current position along the move axis, rebuilt for each
			/// move.
			/// </summary>
			internal global::System.Collections.Generic.List<global::UnityEngine.GameObject> candidates;

			internal global::UnityEngine.GameObject target;

			/// <summary>
			/// targetPosition is the best coordinate found so far along the move axis; leastOffset
			/// is the smallest cross-axis gap from the chosen button among the candidates.
			/// </summary>
			internal float targetPosition, leastOffset;

			internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// Once no joystick name is reported, the routine clears IsController and ends.
				if (global::UnityEngine.Input.GetJoystickNames().Length > 0) Menus.IsController = true; else {
					Menus.IsController = false;
					return false;
				}
				// Trigger axes 5 and 4 below 0.1 mark the left and right triggers as released.
				if (!(Menus.ControllerAxis(5) >= 0.1f)) self.TriggerLeftReleased = true;
				if (!(Menus.ControllerAxis(4) >= 0.1f)) self.TriggerRightReleased = true;
				if (!Menus.IsVR) {
					// A move is taken only when a stick axis passes 0.5 while its Shifted flag is
					// clear, so holding the stick moves just one button.
					if (!(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(1)) <= 0.5f) && !self.ShiftedY || !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(0)) <= 0.5f) && !self.ShiftedX) {
						stepX = 0;
						stepY = 0;
						// Axis 1 above 0.5 gives stepY -1, toward smaller pixelInset.y; axis 0
						// above 0.5 gives stepX 1, toward larger pixelInset.x.
						if (!(Menus.ControllerAxis(1) <= 0.5f)) stepY = -1; else if (!(Menus.ControllerAxis(1) >= -0.5f)) stepY = 1;
						if (!(Menus.ControllerAxis(0) <= 0.5f)) stepX = 1; else if (!(Menus.ControllerAxis(0) >= -0.5f)) stepX = -1;
						if (stepY != 0) self.ShiftedY = true;
						if (stepX != 0) self.ShiftedX = true;
						// With nothing chosen, CurrentY and CurrentX are pushed to plus or minus
						// 999999 so every visible button lies on the side being moved to.
						if (self.ChosenButton == null) {
							if (stepY == -1) self.CurrentY = 999999; else if (stepY == 1) self.CurrentY = -999999;
							if (stepX == -1) self.CurrentX = 999999; else if (stepX == 1) self.CurrentX = -999999;
						}
						if (stepY == -1 || stepY == 1) {
							candidates = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
							i = 0;
							// Candidates are active, enabled buttons other than the chosen one
							// that lie strictly beyond CurrentY in the step direction: below it
							// for -1, above it for 1.
							for (; i < self.Buttons.Length; i++) if (self.Buttons[i].activeInHierarchy && self.Buttons[i].guiTexture.enabled && self.Buttons[i] != self.ChosenButton) {
								if (stepY != -1 || !(self.Buttons[i].guiTexture.pixelInset.y < self.CurrentY)) {
									if (stepY != 1) {
										continue;
									}
									if (self.Buttons[i].guiTexture.pixelInset.y <= self.CurrentY) {
										continue;
									}
								}
								candidates.Add(self.Buttons[i]);
							}
							target = null;
							if (stepY == -1) targetPosition = -99999; else targetPosition = 99999;
							leastOffset = 99999;
							// leastOffset becomes the smallest horizontal gap between any
							// candidate and the chosen button.
							if (self.ChosenButton != null) {
								i = 0;
								for (; i < candidates.Count; i++) if (!(global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.x - self.ChosenButton.guiTexture.pixelInset.x) >= leastOffset)) leastOffset = global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.x - self.ChosenButton.guiTexture.pixelInset.x);
							}
							i = 0;
							// Among candidates whose horizontal gap is under leastOffset plus 5 *
							// Settings.Scale, the nearest along y wins: the largest y when moving
							// down, the smallest when moving up. For example, chosen at (100, 300)
							// with CurrentY 300, moving down with scale 1, candidates (102, 200),
							// (400, 250) and (100, 100): leastOffset is 0, (400, 250) is dropped,
							// and (102, 200) is picked.
							for (; i < candidates.Count; i++) {
								if (!(self.ChosenButton == null)) if (global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.x - self.ChosenButton.guiTexture.pixelInset.x) >= leastOffset + 5 * Settings.Scale) {
										continue;
									}
								if (stepY != -1 || !(candidates[i].guiTexture.pixelInset.y > targetPosition)) {
									if (stepY != 1) {
										continue;
									}
									if (candidates[i].guiTexture.pixelInset.y >= targetPosition) {
										continue;
									}
								}
								targetPosition = candidates[i].guiTexture.pixelInset.y;
								target = candidates[i];
							}
							// If no button lies that way, the highlight is left as it was.
							if (target != null) self.HighlightButton(target);
						}
						// Horizontal moves repeat the same search with x and y swapped.
						if (stepX == -1 || stepX == 1) {
							candidates = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
							i = 0;
							for (; i < self.Buttons.Length; i++) if (self.Buttons[i].activeInHierarchy && self.Buttons[i].guiTexture.enabled && self.Buttons[i] != self.ChosenButton) {
								if (stepX != -1 || !(self.Buttons[i].guiTexture.pixelInset.x < self.CurrentX)) {
									if (stepX != 1) {
										continue;
									}
									if (self.Buttons[i].guiTexture.pixelInset.x <= self.CurrentX) {
										continue;
									}
								}
								candidates.Add(self.Buttons[i]);
							}
							target = null;
							if (stepX == -1) targetPosition = -99999; else targetPosition = 99999;
							leastOffset = 99999;
							if (self.ChosenButton != null) {
								i = 0;
								for (; i < candidates.Count; i++) if (!(global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.y - self.ChosenButton.guiTexture.pixelInset.y) >= leastOffset)) leastOffset = global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.y - self.ChosenButton.guiTexture.pixelInset.y);
							}
							i = 0;
							for (; i < candidates.Count; i++) {
								if (!(self.ChosenButton == null)) if (global::UnityEngine.Mathf.Abs(candidates[i].guiTexture.pixelInset.y - self.ChosenButton.guiTexture.pixelInset.y) >= leastOffset + 5 * Settings.Scale) {
										continue;
									}
								if (stepX != -1 || !(candidates[i].guiTexture.pixelInset.x > targetPosition)) {
									if (stepX != 1) {
										continue;
									}
									if (candidates[i].guiTexture.pixelInset.x >= targetPosition) {
										continue;
									}
								}
								targetPosition = candidates[i].guiTexture.pixelInset.x;
								target = candidates[i];
							}
							if (target != null) self.HighlightButton(target);
							self.HighlightButton(self.ControllerHighestButton());
						}
					}
					// Each Shifted flag clears once its axis falls under 0.4, so the 0.1 gap below
					// the 0.5 trigger keeps jitter near the threshold from repeating moves.
					if (self.ShiftedY && !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(1)) >= 0.4f)) self.ShiftedY = false;
					if (self.ShiftedX && !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(0)) >= 0.4f)) self.ShiftedX = false;
				}
				// Resumes next frame; the loop lasts until no joystick is found.
				return YieldDefault(2);
			}}
	}

	[Serializable]
	internal sealed class CycleWheelGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public CycleWheelGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.CycleWheelGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			/// <summary>
			/// phase is in radians and grows by 4 per second, so one pulse lasts about 1.57 s.
			/// </summary>
			internal float phase;

            internal float shade;

            internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// The first step shows the Loading menu and starts the pulse from phase 0.
				if (_state != 2) {
					self.Sho("Loading");
					phase = 0f;
				}
				if (Menus.LoadingMenu.activeInHierarchy) {
					phase = phase + global::UnityEngine.Time.deltaTime*4;
					// shade swings between 0.25 and 0.75; the text is drawn 0.3 brighter at alpha
					// 0.75, the wheel at alpha 0.5.
					shade = 0.5f + global::UnityEngine.Mathf.Sin(phase)*0.25f;
					self.LoadingWheel.color = new Color(shade,shade,shade,0.5f);
					Menus.LoadingText.material.color = new Color(shade+0.3f,shade+0.3f,shade+0.3f,0.75f);
					return YieldDefault(2);
				}
				// Once LoadingMenu is inactive the routine ends, so hiding it stops the pulse.
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class LeaderboardsCallGenerator : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public LeaderboardsCallGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.LeaderboardsCallGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// The first step blanks the board, shows loading and waits 0.65 s before fetching.
				if (_state != 2) {
					self.BoardsError.gameObject.SetActive(false);
					self.BoardsTitle.text = App.Leaderboards[Menus.CurrentBoard].Name.ToUpper();
					self.Loading(Loc.L("Getting Scores"));
					self.BoardsLeftNum.text = string.Empty;
					self.BoardsLeftName.text = string.Empty;
					self.BoardsLeftScore.text = string.Empty;
					self.BoardsRightNum.text = string.Empty;
					self.BoardsRightName.text = string.Empty;
					self.BoardsRightScore.text = string.Empty;
					return Yield(2, new global::UnityEngine.WaitForSeconds(0.65f));
				}
				// GetScores gets CurrentBoard + 1, so board 0 of App.Leaderboards is asked for as
				// 1; results go to LeaderboardsGotScores or LeaderboardsScoresFailed.
				self.GetScores(Menus.CurrentBoard + 1, self.LeaderboardsGotScores, self.LeaderboardsScoresFailed);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class ClaimPrizeHitGenerator : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public ClaimPrizeHitGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.ClaimPrizeHitGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			/// <summary>
			/// deviceTag is the URL-escaped Settings.DeviceID; verifyCode is derived from its
			/// length.
			/// </summary>
			internal string deviceTag;

            internal int verifyCode;

            internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// Reached only on the first-claim path after 1.5 s: DataLoaded gets a reply of "1"
				// and TutorialState advances, with no server call.
				if (_state == 2) {
					self.DataLoaded(new string[] { "1" });
					Menus.TutorialState++;
					return false;
				}
				// While TimeUntilNextPrize is above zero the routine ends at once with nothing
				// shown.
				if (!(Menus.TimeUntilNextPrize <= 0)) return false;
				self.LoadingDark(Loc.L("Connecting to store"));
				// The flag is saved before the wait, so any later claim goes to the server even if
				// this one is interrupted.
				if (!Saver.GetBoolean("ClaimedPrizeBefore")) {
					Menus.FirstPrize = true;
					Saver.Set("ClaimedPrizeBefore",true);
					return Yield(2, new global::UnityEngine.WaitForSeconds(1.5f));
				}
				Menus.FirstPrize = false;
				deviceTag = Settings.DeviceID;
				deviceTag = WWW.EscapeURL(deviceTag);
				// The length is taken after escaping. A 10-character tag gives 12 * 15 * 11 =
				// 1980.
				verifyCode = ((deviceTag.Length+2)*(deviceTag.Length+5)*(deviceTag.Length+1));
				// CallScript runs as its own coroutine and reports to DataLoaded or RequestFailed;
				// this routine ends right away.
				self.StartCoroutine_Auto(self.CallScript(App.SystemName + "/claiming.php?tag=" + deviceTag + "&vcode=" + verifyCode, self.DataLoaded, self.RequestFailed));
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class FindMatchGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal int mode;

		internal global::Menus self;

		public FindMatchGenerator(int Mode,global::Menus self_) {
				mode = Mode;
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.FindMatchGenerator.Enumerator(mode, self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            /// <summary>
            /// minimumWait keeps the loading screen up for 0.5 to 5 s even when the server answers
            /// sooner.
            /// </summary>
            internal float minimumWait;

            internal bool cancelled;

            /// <summary>
            /// Seconds since the request; set to 999 on EXIT to end the wait.
            /// </summary>
            internal float elapsed;

            internal int mode;

            internal global::Menus self;

			public Enumerator(int Mode, global::Menus self_) {
					mode = Mode;
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) {
					// The first step resets match state, shows loading with an EXIT button, and
					// posts the mode, level and win and loss counts with OpponentDatabaseID 0.
					Menus.NextMode = mode;
					Menus.IsFriendMatch = false;
					Menus.RematchData.Clear();
					Menus.GenerateRandom();
					self.LoadingExit(Loc.L("Finding match"));
					form = new WWWForm();
					form.AddField("SystemName",App.MultiplayerName);
					form.AddField("DeviceID",Settings.DeviceID);
					form.AddField("GameMode",Menus.NextMode.ToString());
					form.AddField("OpponentDatabaseID","0");
					form.AddField("Advantage",Menus.Advantage);
					form.AddField("Level",self.Level().ToString());
					form.AddField("Wins",Saver.GetInt("totalWins"));
					form.AddField("Losses",Saver.GetInt("totalLosses"));
					request = new global::UnityEngine.WWW("http://games.example/System/" + App.SystemName + "/GameRetrieve.php",form);
					minimumWait = global::UnityEngine.Random.Range(0.5f,5f);
					cancelled = false;
					elapsed = 0;
				}
				// Waits while the request is pending and under 20 s, or while minimumWait has not
				// passed. A reply after 1 s with minimumWait 3 still waits to 3 s; no reply ends
				// the wait at 20 s, which then counts as a failure.
				if (!request.isDone && elapsed < 20 || elapsed < minimumWait) {
					// EXIT pushes elapsed past both limits, so the next step leaves the loop.
					if (Menus.SelectedButton == "EXIT") {
						cancelled = true;
						elapsed = 999;
					}
					elapsed = elapsed + global::UnityEngine.Time.deltaTime;
					return YieldDefault(2);
				}
				self.Hid("Loading");
				// A match starts only on a finished, error-free, non-empty reply that was not
				// cancelled; a cancel ends silently, and any other case shows MatchmakingFailed.
				if (request.isDone && string.IsNullOrEmpty(request.error) && !cancelled && request.text != string.Empty) self.StartMatch(request.text); else if (!cancelled) {
					if (!string.IsNullOrEmpty(request.error)) global::UnityEngine.Debug.Log(request.error);
					self.Popup(Loc.L("MatchmakingFailed"),Loc.L("TryLater"));
				}
				// The request is disposed on every path, including timeout and cancel.
				request.Dispose();
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class ReportYourSimDataGenerator : global::Boo.Lang.GenericGenerator<global::UnityEngine.WWW> {
		internal global::Menus self;

		public ReportYourSimDataGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WWW> GetEnumerator() {
				return new global::Menus.ReportYourSimDataGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WWW>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// A report is sent only when MatchAction is longer than MinActionForReporting;
				// otherwise the routine ends without a request.
				if (_state != 2 && Menus.MatchAction.Length > Menus.Menu.MinActionForReporting) {
					// SendMessage runs MatchPrefixGenerate before returning, so MatchPrefix is
					// filled before the form reads it.
					self.SendMessage("MatchPrefixGenerate");
					form = new WWWForm();
					form.AddField("SystemName",App.MultiplayerName);
					form.AddField("DeviceID",Settings.DeviceID);
					form.AddField("Advantage",Menus.Advantage);
					form.AddField("Level",self.Level().ToString());
					form.AddField("GameMode",Mathf.Abs(Menus.GameMode).ToString());
					form.AddField("PlayerName",WWW.EscapeURL(Menus.PlayerName));
					form.AddField("RandomSeed",Menus.RandomSeed.ToString());
					form.AddField("MatchPrefix",Menus.MatchPrefix);
					form.AddField("MatchAction",Menus.MatchAction);
					request = new global::UnityEngine.WWW("http://games.example/System/" + App.SystemName + "/GameReport.php",form);
					// Yielding the WWW resumes once the upload ends; the reply is not read.
					return Yield(2, request);
				}
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class RematchProcessBeganGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public RematchProcessBeganGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.RematchProcessBeganGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            internal float elapsed;

            /// <summary>
            /// replyDelay (0.5 to 10 s) is how long the simulated opponent takes to answer,
            /// graceTime (6 to 25 s) how long the routine then waits, and an acceptChance below 0.2
            /// means a refusal, about one time in five.
            /// </summary>
            internal float replyDelay;

            internal float graceTime;

            internal float acceptChance;

            /// <summary>
            /// The entry passed to RematchRequestedByOpponent.
            /// </summary>
            internal string rematchMessage;

            internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// Resuming at 3 goes straight to polling the request, at 4 to the grace wait, and
				// at 2 to the reply delay.
				bool awaitingReply = _state == 3;
				if (_state != 2 && _state != 3 && _state != 4) {
					Menus.RematchResponse = 0;
					Menus.WaitingForRematch = false;
					// Only a simulated opponent with no queued rematch data needs a new
					// GameRetrieve request, sent with the current OpponentDatabaseID.
					if (Menus.IsSim && Menus.RematchData.length == 0) {
						form = new WWWForm();
						form.AddField("SystemName",App.MultiplayerName);
						form.AddField("DeviceID",Settings.DeviceID);
						form.AddField("GameMode",Menus.NextMode.ToString());
						form.AddField("OpponentDatabaseID",Menus.OpponentDatabaseID);
						form.AddField("Advantage",Menus.Advantage);
						form.AddField("Level",self.Level().ToString());
						form.AddField("Wins",Saver.GetInt("totalWins"));
						form.AddField("Losses",Saver.GetInt("totalLosses"));
						request = new global::UnityEngine.WWW("http://games.example/System/" + App.SystemName + "/GameRetrieve.php",form);
					}
					elapsed = 0;
					replyDelay = global::UnityEngine.Random.Range(0.5f,10f);
					graceTime = global::UnityEngine.Random.Range(6f,25f);
					acceptChance = global::UnityEngine.Random.Range(0f,1f);
					// For a real opponent the routine ends after resetting the flags.
					if (!Menus.IsSim) {
						YieldDefault(1);
						return false;
					}
				}
				if (_state != 3 && _state != 4) {
					if (elapsed < replyDelay) {
						elapsed = elapsed + global::UnityEngine.Time.deltaTime;
						return YieldDefault(2);
					}
					// Below 0.2 the opponent refuses and the routine ends.
					if (!(acceptChance >= 0.2f)) {
						self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver);
						return false;
					}
					// Queued rematch data is used first, one entry per rematch; otherwise the
					// reply of the request started above is awaited.
					if (Menus.RematchData.length > 0) {
						rematchMessage = Menus.RematchData[0].ToString();
						Menus.RematchData.RemoveAt(0);
						self.StartCoroutine_Auto(self.RematchRequestedByOpponent(rematchMessage));
						elapsed = 0;
					} else awaitingReply = true;
				}
				if (awaitingReply) {
					// This branch relies on the request from the first step, which is made only
					// when RematchData was empty there.
					if (!request.isDone) return YieldDefault(3);
					// An empty reply or a request error counts as a refusal.
					if (string.IsNullOrEmpty(request.error)) if (!(request.text != string.Empty)) self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver); else {
						Menus.RematchData = new global::UnityScript.Lang.Array();
						// The reply holds entries separated by eight commas; the first is used now
						// and the rest stay queued for later rematches.
						Menus.RematchData = new global::UnityScript.Lang.Array(new Regex(",,,,,,,,",RegexOptions.None).Split(request.text));
						rematchMessage = Menus.RematchData[0].ToString();
						Menus.RematchData.RemoveAt(0);
						self.StartCoroutine_Auto(self.RematchRequestedByOpponent(rematchMessage));
					} else self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver);
					elapsed = 0;
				}
				// After an offer or a refusal the routine waits graceTime, then sends
				// RematchDeniedByOpponent for a simulated opponent in every case that reaches
				// here.
				if (elapsed < graceTime) {
					elapsed = elapsed + global::UnityEngine.Time.deltaTime;
					return YieldDefault(4);
				}
				if (Menus.IsSim) self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class RematchRequestedByOpponentGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal string message;

		internal global::Menus self;

		public RematchRequestedByOpponentGenerator(string Message, global::Menus self_) {
				message = Message;
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.RematchRequestedByOpponentGenerator.Enumerator(message, self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal string message;

            internal global::Menus self;

			public Enumerator(string Message, global::Menus self_) {
					message = Message;
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) {
					// RematchResponse 1 marks a pending offer, and the game-over speech asks to
					// play again.
					Menus.RematchResponse = 1;
					self.Get("GameOverSpeech").guiText.text = Loc.L("GO_PlayAgain");
				}
				// Polls each frame until WaitingForRematch is set; the rematch starts only if
				// RematchResponse is still 1 then, so changing it first drops the offer.
				if (!Menus.WaitingForRematch) return YieldDefault(2);
				if (Menus.RematchResponse == 1) self.RematchStart(message);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class RematchHideButtonGenerator : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public RematchHideButtonGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.RematchHideButtonGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				// The first step only yields, so the rematch button is dimmed one frame after the
				// call.
				if (_state != 2) return YieldDefault(2);
				self.Get("GameOverRematch").guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
				// GameOverRematchText may be absent, so it is checked before use.
				if(self.Get("GameOverRematchText") != null) self.Get("GameOverRematchText").guiText.material.color = new Color(0.25f,0.25f,0.25f,0.5f);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class GameCenterMatchmakerFoundMatchGenerator : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public GameCenterMatchmakerFoundMatchGenerator(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.GameCenterMatchmakerFoundMatchGenerator.Enumerator(self);
			}
		[Serializable]
		internal sealed class Enumerator : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			internal global::Menus self;

			public Enumerator(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state == 2) Menus.GameCenterFoundMatchRecently = false;
				else if (!Menus.GameCenterFoundMatchRecently) {
					Menus.GameCenterSend("Camera","StartMatch",self.GameCenterGenerateSyncData(),true);
					Menus.GameCenterFoundMatchRecently = true;
					return Yield(2, new global::UnityEngine.WaitForSeconds(4f));
				}
				YieldDefault(1);
				return false;
			}}
	}
}
