/*
 * Provides one shared confirm dialog. Show fills in the message, button visibility and labels, and
 * stores a target GameObject and method name. OKClick later calls that stored method by name with
 * SendMessage and then closes the dialog. The stored callback is the only state linking the two
 * calls, so a second Show before OK replaces the pending one. Show hides every input field each
 * time, so ShowInput has to be called after Show to reveal them.
 */
using UnityEngine;
using System.Collections.Generic;
using DEngine.Unity;
using DEngine.Common;
using DEngine.Common.GameLogic;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

namespace LorraNex{
	public class ConfirmDialogueScreen : MonoBehaviour {
		
		public static ConfirmDialogueScreen Instance;
		public TransitionalObject mainTransition;
		public Text Msg;
		public GameObject OKBtn,CancelBtn;
		public Text OkLabel,CancelLabel;
		private GameObject GoCallBack;
		private string MethodCallback;
		public Text Tittle;
		public List<InputField> Inputs; 
		public GameObject LockMsg;
		string UserSend;

		public bool InviteShowing;

		void Start () 
		{
			Instance = this;
			gameObject.SetActive(false);
		}

		public void SetUser(string userSend)
		{
			UserSend = userSend;
		}

		public void Show(string msg,bool _okShow,bool _cancelShow,string _labelOk,string _labelCancel,GameObject _goCallback,string _methodCallback)
		{
			mainTransition.TriggerTransition();
			Msg.text = msg;
			OKBtn.SetActive(_okShow);
			CancelBtn.SetActive(_cancelShow);
			OkLabel.text = _labelOk;
			CancelLabel.text = _labelCancel;
			GoCallBack = _goCallback;
			MethodCallback = _methodCallback;

			if(LockMsg)
			{
				LockMsg.SetActive(false);
			}

			// With Cancel shown, OK moves left to x = -258 to sit beside it. Without Cancel, OK
			// sits near the centre at x = -6.
			if(_cancelShow)
			{
				OKBtn.GetComponent<RectTransform>().localPosition = new Vector3(-258,6,0);
			}
			else
			{
				OKBtn.GetComponent<RectTransform>().localPosition = new Vector3(-6,6,0);
			}

			foreach(InputField input in Inputs)
			{
				input.gameObject.SetActive(false);
			}


			// Only the exact method name "JoinInvite" switches on invite mode, which marks the
			// invite as showing and reveals LockMsg. Close resets the flag.
			if(_methodCallback == "JoinInvite")
			{
				InviteShowing = true;

				if(LockMsg)
				{
					LockMsg.SetActive(true);
				}
			}


			SoundManagerDemo.Instance.PlaySound(0);
		}

		/// <summary>
		/// Adds whatever user SetUser last stored. If SetUser was never called, UserSend is still
		/// null here.
		/// </summary>
		public void LockUser_Click()
		{
			DataManager.Instance.UserListLock.Add(UserSend);

		}

		public void SetTittle(string _name)
		{
			Tittle.text = _name;
		}

		public void ShowInput()
		{
			foreach(InputField input in Inputs)
			{
				input.gameObject.SetActive(true);
			}
		}

		public void Close()
		{
			mainTransition.TriggerFadeOut();
			Msg.text = string.Empty;
			InviteShowing = false;
			SoundManagerDemo.Instance.PlaySound(3);
		}

		public void OKClick()
		{
			// Unity's null check counts a destroyed target as null, so it skips the callback.
			// Close still runs either way.
			if(GoCallBack)
			{
				GoCallBack.SendMessage(MethodCallback);
			}

			Close();
		}
	}
}
