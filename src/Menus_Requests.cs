using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityScript.Lang;

public partial class Menus  {
	internal sealed partial class ef : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public ef(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.ef.eg(self);
			}
		internal sealed partial class eg : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal int aer, aes, aeu;

			internal global::System.Collections.Generic.List<global::UnityEngine.GameObject> aet;

			internal global::UnityEngine.GameObject aev;

			internal float aew, aex;

			internal global::Menus aey;

			public eg(global::Menus self_) {
					aey = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (global::UnityEngine.Input.GetJoystickNames().Length > 0) Menus.IsController = true; else {
					Menus.IsController = false;
					return false;
				}
				if (!(Menus.ControllerAxis(5) >= 0.1f)) aey.TriggerLeftReleased = true;
				if (!(Menus.ControllerAxis(4) >= 0.1f)) aey.TriggerRightReleased = true;
				if (!Menus.IsVR) {
					if (!(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(1)) <= 0.5f) && !aey.ShiftedY || !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(0)) <= 0.5f) && !aey.ShiftedX) {
						aer = 0;
						aes = 0;
						if (!(Menus.ControllerAxis(1) <= 0.5f)) aes = -1; else if (!(Menus.ControllerAxis(1) >= -0.5f)) aes = 1;
						if (!(Menus.ControllerAxis(0) <= 0.5f)) aer = 1; else if (!(Menus.ControllerAxis(0) >= -0.5f)) aer = -1;
						if (aes != 0) aey.ShiftedY = true;
						if (aer != 0) aey.ShiftedX = true;
						if (aey.ChosenButton == null) {
							if (aes == -1) aey.CurrentY = 999999; else if (aes == 1) aey.CurrentY = -999999;
							if (aer == -1) aey.CurrentX = 999999; else if (aer == 1) aey.CurrentX = -999999;
						}
						if (aes == -1 || aes == 1) {
							aet = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
							aeu = 0;
							for (; aeu < aey.Buttons.Length; aeu++) if (aey.Buttons[aeu].activeInHierarchy && ((global::UnityEngine.Behaviour) aey.Buttons[aeu].guiTexture).enabled && aey.Buttons[aeu] != aey.ChosenButton) {
								if (aes != -1 || !(aey.Buttons[aeu].guiTexture.pixelInset.y < aey.CurrentY)) {
									if (aes != 1) {
										continue;
									}
									if (aey.Buttons[aeu].guiTexture.pixelInset.y <= aey.CurrentY) {
										continue;
									}
								}
								aet.Add(aey.Buttons[aeu]);
							}
							aev = null;
							if (aes == -1) aew = -99999; else aew = 99999;
							aex = 99999;
							if (aey.ChosenButton != null) {
								aeu = 0;
								for (; aeu < aet.Count; aeu++) if (!(global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.x - aey.ChosenButton.guiTexture.pixelInset.x) >= aex)) aex = global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.x - aey.ChosenButton.guiTexture.pixelInset.x);
							}
							aeu = 0;
							for (; aeu < aet.Count; aeu++) {
								if (!(aey.ChosenButton == null)) if (global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.x - aey.ChosenButton.guiTexture.pixelInset.x) >= aex + 5 * Settings.Scale) {
										continue;
									}
								if (aes != -1 || !(aet[aeu].guiTexture.pixelInset.y > aew)) {
									if (aes != 1) {
										continue;
									}
									if (aet[aeu].guiTexture.pixelInset.y >= aew) {
										continue;
									}
								}
								aew = aet[aeu].guiTexture.pixelInset.y;
								aev = aet[aeu];
							}
							if (aev != null) aey.HighlightButton(aev);
						}
						if (aer == -1 || aer == 1) {
							aet = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
							aeu = 0;
							for (; aeu < aey.Buttons.Length; aeu++) if (aey.Buttons[aeu].activeInHierarchy && ((global::UnityEngine.Behaviour) aey.Buttons[aeu].guiTexture).enabled && aey.Buttons[aeu] != aey.ChosenButton) {
								if (aer != -1 || !(aey.Buttons[aeu].guiTexture.pixelInset.x < aey.CurrentX)) {
									if (aer != 1) {
										continue;
									}
									if (aey.Buttons[aeu].guiTexture.pixelInset.x <= aey.CurrentX) {
										continue;
									}
								}
								aet.Add(aey.Buttons[aeu]);
							}
							aev = null;
							if (aer == -1) aew = -99999; else aew = 99999;
							aex = 99999;
							if (aey.ChosenButton != null) {
								aeu = 0;
								for (; aeu < aet.Count; aeu++) if (!(global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.y - aey.ChosenButton.guiTexture.pixelInset.y) >= aex)) aex = global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.y - aey.ChosenButton.guiTexture.pixelInset.y);
							}
							aeu = 0;
							for (; aeu < aet.Count; aeu++) {
								if (!(aey.ChosenButton == null)) if (global::UnityEngine.Mathf.Abs(aet[aeu].guiTexture.pixelInset.y - aey.ChosenButton.guiTexture.pixelInset.y) >= aex + 5 * Settings.Scale) {
										continue;
									}
								if (aer != -1 || !(aet[aeu].guiTexture.pixelInset.x > aew)) {
									if (aer != 1) {
										continue;
									}
									if (aet[aeu].guiTexture.pixelInset.x >= aew) {
										continue;
									}
								}
								aew = aet[aeu].guiTexture.pixelInset.x;
								aev = aet[aeu];
							}
							if (aev != null) aey.HighlightButton(aev);
							aey.HighlightButton(aey.ControllerHighestButton());
						}
					}
					if (aey.ShiftedY && !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(1)) >= 0.4f)) aey.ShiftedY = false;
					if (aey.ShiftedX && !(global::UnityEngine.Mathf.Abs(Menus.ControllerAxis(0)) >= 0.4f)) aey.ShiftedX = false;
				}
				return YieldDefault(2);
			}}
	}

	[Serializable]
	internal sealed class en : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public en(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.en.eo(self);
			}
		[Serializable]
		internal sealed class eo : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal float phase;

            internal float shade;

            internal global::Menus self;

			public eo(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) {
					self.Sho("Loading");
					phase = 0f;
				}
				if (Menus.LoadingMenu.activeInHierarchy) {
					phase = phase + global::UnityEngine.Time.deltaTime*4;
					shade = 0.5f + global::UnityEngine.Mathf.Sin(phase)*0.25f;
					self.LoadingWheel.color = new Color(shade,shade,shade,0.5f);
					Menus.LoadingText.material.color = new Color(shade+0.3f,shade+0.3f,shade+0.3f,0.75f);
					return YieldDefault(2);
				}
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class fd : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public fd(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.fd.fe(self);
			}
		[Serializable]
		internal sealed class fe : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			internal global::Menus self;

			public fe(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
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
				self.GetScores(Menus.CurrentBoard + 1, self.LeaderboardsGotScores, self.LeaderboardsScoresFailed);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class ff : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public ff(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.ff.fg(self);
			}
		[Serializable]
		internal sealed class fg : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			internal string deviceTag;

            internal int verifyCode;

            internal global::Menus self;

			public fg(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state == 2) {
					self.DataLoaded(new string[] { "1" });
					Menus.TutorialState++;
					return false;
				}
				if (!(Menus.TimeUntilNextPrize <= 0)) return false;
				self.LoadingDark(Loc.L("Connecting to store"));
				if (!Saver.GetBoolean("ClaimedPrizeBefore")) {
					Menus.FirstPrize = true;
					Saver.Set("ClaimedPrizeBefore",true);
					return Yield(2, new global::UnityEngine.WaitForSeconds(1.5f));
				}
				Menus.FirstPrize = false;
				deviceTag = Settings.DeviceID;
				deviceTag = WWW.EscapeURL(deviceTag);
				verifyCode = ((deviceTag.Length+2)*(deviceTag.Length+5)*(deviceTag.Length+1));
				self.StartCoroutine_Auto(self.CallScript(App.SystemName + "/claiming.php?tag=" + deviceTag + "&vcode=" + verifyCode, self.DataLoaded, self.RequestFailed));
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class fj : global::Boo.Lang.GenericGenerator<object> {
		internal int mode;

		internal global::Menus self;

		public fj(int Mode,global::Menus self_) {
				mode = Mode;
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.fj.fk(mode, self);
			}
		[Serializable]
		internal sealed class fk : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            internal float minimumWait;

            internal bool cancelled;

            internal float elapsed;

            internal int mode;

            internal global::Menus self;

			public fk(int Mode, global::Menus self_) {
					mode = Mode;
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) {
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
				if (!request.isDone && elapsed < 20 || elapsed < minimumWait) {
					if (Menus.SelectedButton == "EXIT") {
						cancelled = true;
						elapsed = 999;
					}
					elapsed = elapsed + global::UnityEngine.Time.deltaTime;
					return YieldDefault(2);
				}
				self.Hid("Loading");
				if (request.isDone && string.IsNullOrEmpty(request.error) && !cancelled && request.text != string.Empty) self.StartMatch(request.text); else if (!cancelled) {
					if (!string.IsNullOrEmpty(request.error)) global::UnityEngine.Debug.Log(request.error);
					self.Popup(Loc.L("MatchmakingFailed"),Loc.L("TryLater"));
				}
				request.Dispose();
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class fl : global::Boo.Lang.GenericGenerator<global::UnityEngine.WWW> {
		internal global::Menus self;

		public fl(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WWW> GetEnumerator() {
				return new global::Menus.fl.fm(self);
			}
		[Serializable]
		internal sealed class fm : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WWW>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            internal global::Menus self;

			public fm(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2 && Menus.MatchAction.Length > Menus.Menu.MinActionForReporting) {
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
					return Yield(2, request);
				}
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class fp : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public fp(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.fp.fq(self);
			}
		[Serializable]
		internal sealed class fq : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::UnityEngine.WWWForm form;

            internal global::UnityEngine.WWW request;

            internal float elapsed;

            internal float replyDelay;

            internal float graceTime;

            internal float acceptChance;

            internal string rematchMessage;

            internal global::Menus self;

			public fq(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				bool awaitingReply = _state == 3;
				if (_state != 2 && _state != 3 && _state != 4) {
					Menus.RematchResponse = 0;
					Menus.WaitingForRematch = false;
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
					acceptChance = global::UnityEngine.Random.Range(((float)0),1f);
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
					if (!(acceptChance >= 0.2f)) {
						self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver);
						return false;
					}
					if (Menus.RematchData.length > 0) {
						rematchMessage = Menus.RematchData[0].ToString();
						Menus.RematchData.RemoveAt(0);
						self.StartCoroutine_Auto(self.RematchRequestedByOpponent(rematchMessage));
						elapsed = 0;
					} else awaitingReply = true;
				}
				if (awaitingReply) {
					if (!request.isDone) return YieldDefault(3);
					if (string.IsNullOrEmpty(request.error)) if (!(request.text != string.Empty)) self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver); else {
						Menus.RematchData = new global::UnityScript.Lang.Array();
						Menus.RematchData = new global::UnityScript.Lang.Array(new Regex(",,,,,,,,",RegexOptions.None).Split(request.text));
						rematchMessage = Menus.RematchData[0].ToString();
						Menus.RematchData.RemoveAt(0);
						self.StartCoroutine_Auto(self.RematchRequestedByOpponent(rematchMessage));
					} else self.SendMessage("RematchDeniedByOpponent",SendMessageOptions.DontRequireReceiver);
					elapsed = 0;
				}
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
	internal sealed class fr : global::Boo.Lang.GenericGenerator<object> {
		internal string message;

		internal global::Menus self;

		public fr(string Message, global::Menus self_) {
				message = Message;
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.fr.fs(message, self);
			}
		[Serializable]
		internal sealed class fs : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal string message;

            internal global::Menus self;

			public fs(string Message, global::Menus self_) {
					message = Message;
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) {
					Menus.RematchResponse = 1;
					self.Get("GameOverSpeech").guiText.text = Loc.L("GO_PlayAgain");
				}
				if (!Menus.WaitingForRematch) return YieldDefault(2);
				if (Menus.RematchResponse == 1) self.RematchStart(message);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class ft : global::Boo.Lang.GenericGenerator<object> {
		internal global::Menus self;

		public ft(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<object> GetEnumerator() {
				return new global::Menus.ft.fu(self);
			}
		[Serializable]
		internal sealed class fu : global::Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator {
			internal global::Menus self;

			public fu(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state != 2) return YieldDefault(2);
				self.Get("GameOverRematch").guiTexture.color = new Color(0.25f,0.25f,0.25f,0.5f);
				if(self.Get("GameOverRematchText") != null) self.Get("GameOverRematchText").guiText.material.color = new Color(0.25f,0.25f,0.25f,0.5f);
				YieldDefault(1);
				return false;
			}}
	}

	[Serializable]
	internal sealed class fx : global::Boo.Lang.GenericGenerator<global::UnityEngine.WaitForSeconds> {
		internal global::Menus self;

		public fx(global::Menus self_) {
				self = self_;
			}

		public override global::System.Collections.Generic.IEnumerator<global::UnityEngine.WaitForSeconds> GetEnumerator() {
				return new global::Menus.fx.fy(self);
			}
		[Serializable]
		internal sealed class fy : global::Boo.Lang.GenericGeneratorEnumerator<global::UnityEngine.WaitForSeconds>, IEnumerator {
			internal global::Menus self;

			public fy(global::Menus self_) {
					self = self_;
				}

			public override bool MoveNext() {
				if (_state == 1) return false;
				if (_state == 2) Menus.GameCenterFoundMatchRecently = false;
				else if (!Menus.GameCenterFoundMatchRecently) {
					Menus.GameCenterSend("Camera","StartMatch",self.GameCenterGenerateSyncData(),true);
					Menus.GameCenterFoundMatchRecently = true;
					return Yield(2, new global::UnityEngine.WaitForSeconds(((float)4)));
				}
				YieldDefault(1);
				return false;
			}}
	}
}
