/*
 * Client-side network controller built on PhotonController. It connects to the game server, sends
 * typed requests, and routes both the server's responses and its pushed events into DataManager
 * and the UI singletons. Login runs in a fixed order. On connect, the client immediately asks for
 * the zone list. The zone reply stores the first zone in DataManager.Instance.MyZone and shows the
 * login panel. Only after that can the email and id-based sign-in senders embed that zone. Replies
 * with an error code go to HandleErrorCode and stop there. Successful replies are dispatched by
 * operation code and, for Do, by the SubOperationCode parameter. Every Send method builds a
 * byte-keyed parameter dictionary and passes it to SendOperation with true as the last argument.
 */
using System.Linq;
using ExitGames.Client.Photon;
using DEngine.Unity.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using DEngine.Common;
using DEngine.Common.GameLogic;
using System.Collections.Generic;
using System;

using LorraNex;


/// <summary>
/// Overrides PhotonController's connect, disconnect, response and event callbacks, and calls the
/// base implementation first in each one before doing its own work.
/// </summary>
public class NetControl:PhotonController
{
	
	/// <summary>
	/// Static handle that UI code uses to reach the controller. It is assigned in the constructor,
	/// so it always points at the most recently constructed instance.
	/// </summary>
	public static NetControl Instance;

	/// <summary>
	/// Latch that makes the disconnect dialog appear once per lost connection. It is set on the
	/// first disconnect and cleared again by OnConnect.
	/// </summary>
	private bool ConnectLost;

	/// <summary>
	/// Means a signed-in session with a friend list, not merely an open transport. Only OnSignInOk
	/// sets it true, and only when the friend array deserializes to non-null. OnDisconnect sets it
	/// false. OnConnect leaves it unchanged.
	/// </summary>
	public bool Connected;
	public NetControl()
	{
		// Each new NetControl replaces the static Instance, so callers always talk to the latest
		// one.
		Instance = this;
	}
    public override void OnConnect()
    {
        // Base bookkeeping runs before the zone request, so the peer is considered connected when
        // SendOperation is called.
        base.OnConnect();
        Debug.Log("connect OK");
        // Re-arms the disconnect dialog so the next drop after this connection shows it again.
        ConnectLost = false;

        // First step of the login chain. The reply is handled by OnZonesList, which sets MyZone
        // and shows the login panel.
        SendZonesList();                
    }
    public void SendZonesList()
    {
        // Sends no parameter dictionary, only the operation code and the flag. The server's reply
        // arrives in OnResponse under GetZonesList.
        SendOperation((byte)OperationCode.GetZonesList, true);

    }
    public override void OnDisconnect(StatusCode statusCode)
    {
        base.OnDisconnect(statusCode);
        // Logs the Photon status code that caused the disconnect, for diagnosis.
        Debug.Log("WorldmapNet mat ket noi " + statusCode.ToString());
        // Cleared here, so any code that checks Connected treats the session as gone until a new
        // sign-in succeeds.
        Connected = false;
        // Only the first disconnect after a successful connect shows the dialog. Further
        // disconnect callbacks before the next OnConnect stay silent because the latch is already
        // set.
        if(!ConnectLost)
        {
			ConnectLost = true;
            // Uses the same argument pattern as the error dialogs below: a single "OK" label, an
            // empty second label, a null target object and an empty final string.
            ConfirmDialogueScreen.Instance.Show( "Cannot connect to server , please check your network and try again !", true, false, "OK", string.Empty, null, string.Empty);

        }
        
    }

    /// <summary>
    /// Turns three known server error codes into user-facing dialogs. Any other error code is only
    /// logged by OnResponse, and no UI is shown. The checks are separate ifs, but a single code can
    /// match at most one of them.
    /// </summary>
    void HandleErrorCode(ErrorCode Error)
    {
        
        if(Error == ErrorCode.NickExist)
		{
			// The loading overlay is closed before the dialog opens, so the message is not left
			// hidden behind it.
			Loading.Instance.Close();
            ConfirmDialogueScreen.Instance.Show( "Nickname exist ,please try another !", true, false, "OK", string.Empty, null, string.Empty);

		}
		if(Error == ErrorCode.UserNameNotExistOrPasswordNotCorret)
		{
			Loading.Instance.Close();
			// When DataManager's LoginFB flag is set, a bad-credentials reply opens the
			// registration panel instead of an error. A later successful RegisterXCT reply then
			// signs in through SendSignInFB.
			if(DataManager.Instance.LoginFB)
			{
				LoginPanel.Instance.OpenRegisterFB();
			}
			else
			{
                // Only reached on the email/password path, that is, when LoginFB is false.
                ConfirmDialogueScreen.Instance.Show( "Email or Password incorrect !", true, false, "OK", string.Empty, null, string.Empty);

			}
		}
		// Registration rejected because the email is already registered. The loading overlay is
		// closed first, as in the other branches.
		if(Error == ErrorCode.EmailExist)
		{
			Loading.Instance.Close();
            ConfirmDialogueScreen.Instance.Show( "Email exist ,please try another !", true, false, "OK", string.Empty, null, string.Empty);

		}
        
	}
    /// <summary>
    /// Handles replies to operations this client sent. It reads the operation code, return code and
    /// parameter table once, then either hands errors to HandleErrorCode or dispatches successes by
    /// operation.
    /// </summary>
    public override void OnResponse(OperationResponse response)
    {
        base.OnResponse(response);

        // Both codes arrive as raw bytes and are cast to the shared enums, so the enum values must
        // match the server's numbering.
        var operationCode = (OperationCode)response.OperationCode;
        var returnCode = (ErrorCode)response.ReturnCode;
        var parameter = response.Parameters;

        // Any non-NoError reply is logged with the server's debug message, mapped to UI by
        // HandleErrorCode, and then abandoned. No operation-specific branch ever sees a failed
        // reply.
        if (returnCode != ErrorCode.NoError)
        {
            Debug.Log(string.Format("ResponseReceived, OperationCode = {0}, ReturnCode = {1}, DebugMsg = {2}",
                                                    operationCode, returnCode, response.DebugMessage));
            HandleErrorCode(returnCode);
            
            return;

        }
        
        if (returnCode == ErrorCode.NoError)
        {
            switch (operationCode)
            {

                // A successful Authenticate reply, which SendCheckLoginXCT1 requests, is accepted
                // without any client-side action.
                case OperationCode.Authenticate:
                    {

                        break;
                    }
                // Every Do reply names its sub-operation in the SubOperationCode parameter.
                // Casting that value to SubCode selects the inner case.
                case OperationCode.Do:
                {
                    switch ((SubCode)parameter[(byte)ParameterCode.SubOperationCode])
                    {
	                    case SubCode.LoadBuildingEnemy:
	                    {
		                    // response[key] reads the same parameter table as response.Parameters.
		                    // Each unboxing cast requires the stored value to have exactly the
		                    // target type, for example an int rather than a byte, or it throws
		                    // InvalidCastException.
		                    string NickName = (string) response[(byte) ParameterCode.Content];
		                    string NickOpponent = (string) response[(byte) ParameterCode.Content2];
		                    int Arena = (int) response[(byte) ParameterCode.Value];
		                    byte[] data = (byte[]) response[(byte) ParameterCode.Data];

		                    // Deserializes the Data bytes into a UserGameCL record through the
		                    // shared Serialization helper. The same helper is used for every
		                    // binary payload in this controller.
		                    UserGameCL userInvite = Serialization.Load<UserGameCL>(data, true);
		                    break;
	                    }

                        case SubCode.LoadTown:
	                    {
		                    break;
	                    }
	                    case SubCode.CheckGift:
	                    {
		                    // CheckGift replies carry their result as a byte array under Data.
		                    // SendCheckGift is the matching request.
		                    byte[] data = (byte[])response[(byte)ParameterCode.Data];

		                    break;
	                    }
                        case SubCode.Package:
                        {
                            byte[] data = (byte[])response[(byte)ParameterCode.Data];

                            break;
                        }
                        case SubCode.ConquestList:
                        {
                            // The list payload comes under DataList, with an accompanying string
                            // under Content.
                            byte[] data = (byte[]) response[(byte) ParameterCode.DataList];
                            string content = (string) response[(byte) ParameterCode.Content];

                            // Deserializes a GameObjList and casts each entry to UserGameCL. An
                            // entry of any other runtime type makes the cast throw
                            // InvalidCastException and ends the loop.
                            GameObjList list = Serialization.Load<GameObjList>(data, true);
                            foreach (GameObj ul in list)
                            {
                                UserGameCL cl = (UserGameCL) ul;
                            }

                            break;
                        }
                        case SubCode.QuitBattle:
                        {
                            // QuitBattle replies, requested by SendQuitBattle, carry their payload
                            // under Data.
                            byte[] data = (byte[])response[(byte)ParameterCode.Data];

                            break;
                        }
                        case SubCode.RemoveLog:
                        {
                            // RemoveLog replies, requested by SendRemoveLog, carry their payload
                            // under Data.
                            byte[] data = (byte[])response[(byte)ParameterCode.Data];

                            break;
                        }


                    }


                    break;
                }
                // After a successful registration, the client signs in immediately instead of
                // asking the user to log in again. The branch taken depends on the same LoginFB
                // flag that HandleErrorCode checks.
                case OperationCode.RegisterXCT:
                    {
                        // The Value parameter must be present as an int for this cast to succeed,
                        // even though the branch does not depend on it.
                        int ret = (int)response[(byte)ParameterCode.Value];
                        Debug.Log("dang ky thanh cong");
                        if (!DataManager.Instance.LoginFB)
                        {
                            // Credentials are read back from the registration text fields. Those
                            // fields must still hold what SendReigister sent, or the follow-up
                            // sign-in uses different values.
                            SendSignIn(LoginPanel.Instance.txtEmailRegister.text, LoginPanel.Instance.txtPassRegister.text);
                            // Saves the registered email in PlayerPrefs under "emailLogin".
                            PlayerPrefs.SetString("emailLogin",LoginPanel.Instance.txtEmailRegister.text);
                        }
                        else
                        {
                            // On the LoginFB path, the sign-in uses the id held by
                            // fbmanager.Instance instead of email and password.
                            SendSignInFB(fbmanager.Instance.MyIDFB);
                        }
                        break;
                    }

                case OperationCode.SignInXCT:
                    {
                        // The full user record, mission data and friend list are unpacked by
                        // OnSignInOk.
                        OnSignInOk(response);
                        break;
                    }
                case OperationCode.GetZonesList:
                    // The zone-list reply completes the first step of the login chain started in
                    // OnConnect.
                    OnZonesList(response);
                    break;
            }

        }
    }
    /// <summary>
    /// Handles messages the server pushes without a request. Presence events update matching
    /// FriendList entries. Rank and battle-result events replace data held by DataManager.
    /// </summary>
    public override void OnEvent(EventData eventData)
    {
        base.OnEvent(eventData);
        switch ((EventCode)eventData.Code)
        {
            case EventCode.NotifyInviteChallengeRoom:
                {     
                    // Content carries the inviting player's nickname and Content2 the room name,
                    // the same slots SendInviteRoom fills.
                    string userInvite = (string)eventData.Parameters[(byte)ParameterCode.Content];
                    string roomName = (string)eventData.Parameters[(byte)ParameterCode.Content2];
                    // The room name is stored before the block and dialog checks, so even a
                    // suppressed invite overwrites RoomNameInvite.
                    DataManager.Instance.RoomNameInvite = roomName;
                    // Invites are only offered while a MainMenu instance exists. Unity's object
                    // truthiness makes this false for a destroyed menu.
                    if (MainMenu.Instance)
                    {
                        // Blocking is an exact, case-sensitive string match of the inviter's
                        // nickname against UserListLock.
                        var inviterBlocked = DataManager.Instance.UserListLock.Any(s => userInvite == s);
                        // A second invite that arrives while one dialog is open is dropped, not
                        // queued.
                        if (!inviterBlocked && !ConfirmDialogueScreen.Instance.InviteShowing)
                        {
                            // Builds the prompt with Unity rich-text color tags: the inviter in
                            // green and the room in yellow.
                            var text = string.Format("<color=green> {0} </color> invite to room <color=yellow> {1} </color>", userInvite, roomName);

                            // Offers "Join" and "No", and passes MainMenu's GameObject and the
                            // string "JoinInvite" as the dialog's last two arguments.
                            ConfirmDialogueScreen.Instance.Show(text, true, true, "Join", "No", MainMenu.Instance.gameObject, "JoinInvite");

                            // Records the inviter on the dialog, after Show, so the dialog can
                            // tell whose invite is being answered.
                            ConfirmDialogueScreen.Instance.SetUser(userInvite);
                        }
                    }

                    break;
                }
            case EventCode.NotifyJoinChallengeRoom:
                {
                    // Presence events identify a friend by nickname. The Online field uses 0 for
                    // logout, 1 for login or leaving a room, and 2 for inside a room, as set by
                    // the cases below.
                    string userRoom = (string) eventData.Parameters[(byte) ParameterCode.NickName];
                    string roomname = (string) eventData.Parameters[(byte) ParameterCode.Content];
                    // FirstOrDefault returns the first friend whose nickname matches, or null when
                    // the sender is not in FriendList. In that case the event is ignored.
                    UserGameGun user =
                        DataManager.Instance.User.FriendList.Where(p => (p.Base.NickName == userRoom))
                            .FirstOrDefault();

                    if (user != null)
                    {
                        // In a room: Online becomes 2, and the room name is stored so it can be
                        // shown or joined.
                        user.Base.Online = 2;
                        user.Base.RoomName = roomname;
                        Debug.Log("user online "+user.Base.NickName);
                    }

                    break;
                }
            // Leaving a room sets the friend back to plain online (1) and clears the stored room
            // name.
            case EventCode.NotifyLeaveRoom:
                {
                    string userRoom = (string) eventData.Parameters[(byte) ParameterCode.NickName];
                    UserGameGun user =
                         DataManager.Instance.User.FriendList.Where(p => (p.Base.NickName == userRoom))
                             .FirstOrDefault();

                    if (user != null)
                    {
                        user.Base.Online =1;
                        user.Base.RoomName = string.Empty;
                    }

                    break;
                }
            // A login marks the friend online (1) and leaves RoomName as it was.
            case EventCode.NotifyLogin:
                {

                    string userOnline = (string) eventData.Parameters[(byte) ParameterCode.NickName];
					UserGameGun user =
                         DataManager.Instance.User.FriendList.Where(p => (p.Base.NickName == userOnline))
                             .FirstOrDefault();

                    if (user != null)
                    {
                        user.Base.Online = 1;
                        Debug.Log("user online " + user.Base.NickName);
                    }

                    break;
                }
            // A logout sets Online to 0 and does not touch RoomName.
            case EventCode.NotifyLogout:
                {

                    string userOut = (string) eventData.Parameters[(byte) ParameterCode.NickName];
					UserGameGun user =
                         DataManager.Instance.User.FriendList.Where(p => (p.Base.NickName == userOut))
                             .FirstOrDefault();

                    if (user != null)
                    {
                        user.Base.Online = 0;
                    }

                    break;
                }


            // Reads the battle parameters from Content, Content2, Content3 and Value through
            // Value4. Every key must be present with the exact boxed type expected, or the
            // unboxing cast throws.
            case EventCode.Battle:
	            {
					string NickName = (string)eventData.Parameters[(byte)ParameterCode.Content];
					string NickOpponent = (string)eventData.Parameters[(byte)ParameterCode.Content2];
					string Content = (string)eventData.Parameters[(byte)ParameterCode.Content3];
					int Arena = (int)eventData.Parameters[(byte)ParameterCode.Value];
					int Mode = (int)eventData.Parameters[(byte)ParameterCode.Value2];
					int value3 = (int)eventData.Parameters[(byte)ParameterCode.Value3];
					int value4 = (int)eventData.Parameters[(byte)ParameterCode.Value4];

	                break;
	            }

            case EventCode.SortBattle:
                {
                    // SortBattle carries a binary Data payload and a string under Content.
                    byte[] data = (byte[]) eventData.Parameters[(byte)ParameterCode.Data];
                    string price = (string) eventData.Parameters[(byte)ParameterCode.Content];

                    break;

                }
			case EventCode.BattleReady:
				{
					// BattleReady carries a binary Data payload plus four ints in Value through
					// Value4.
					byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.Data];
					int value = (int)eventData.Parameters[(byte)ParameterCode.Value];
					int value2 = (int)eventData.Parameters[(byte)ParameterCode.Value2];
					int value3 = (int)eventData.Parameters[(byte)ParameterCode.Value3];
					int value4 = (int)eventData.Parameters[(byte)ParameterCode.Value4];

					break;
				}

            // Value is a result code. 1 and 2 are successes with different payloads, -1 means the
            // user does not exist, and -2 means the user is already a friend. Any other value,
            // including 0, matches no branch and does nothing.
            case EventCode.AddFriend:
                {
                    int ret = (int)eventData.Parameters[(byte)ParameterCode.Value];
                    if (ret > 0)
                    {
                        if (ret == 1)
                        {
                            // Result 1 delivers a list under DataList. The friend list in memory
                            // is not changed by this branch.
                            byte[] list = (byte[])eventData.Parameters[(byte)ParameterCode.DataList];
                        }
                        if (ret == 2)
                        {
                            byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.Data];
                            // Result 2 delivers one friend record. It is appended to FriendList
                            // without checking for an existing entry with the same nickname.
                            UserGameGun friend = Serialization.Load<UserGameGun>(data, true);
                            DataManager.Instance.User.FriendList.Add(friend);
                            // The friend panel is only reloaded while MainMenu exists, so
                            // additions made on other screens appear at the next load.
                            if (MainMenu.Instance)
                                FriendPanel.Instance.LoadFriend();
                        }
                    }
                    else
                    {
                        if (ret == -1)
                        {
                            Debug.Log("User not exist");
                            if (MainMenu.Instance)
                                ResoureManager.Instance.ShowMsgTextFLy("User not exist !", MainMenu.Instance.gameObject.transform.parent, 80);
                        }
                        if (ret == -2)
                        {
                            Debug.Log("Friend exist !");
                            if (MainMenu.Instance)
                                ResoureManager.Instance.ShowMsgTextFLy("Friend exist !", MainMenu.Instance.gameObject.transform.parent, 80);
                        }

                    }
                    break;
                }
            #region Refreh_User

            // RefreshUser is received but needs no client-side action.
            case EventCode.RefreshUser:
                {
                    
                    break;

                }
            #endregion Refreh_User
            
            #region Stamina

            case EventCode.StaminaCurrent:
                {
                    break;
                }
            case EventCode.RecoverStamina:
                {
                    // RecoverStamina's payload is stored under Value and must be a byte array
                    // here, unlike the int Values elsewhere.
                    byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.Value];
                    break;
                }

            #endregion Stamina

            #region MyBattle

            case EventCode.StartBattle:
                {
                    // StartBattle also carries its byte-array payload under Value rather than
                    // Data.
                    byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.Value];
                    break;

                }
            #endregion MyBattle

            // Do events name their sub-operation in SubOperationCode, as Do replies do in
            // OnResponse.
            case EventCode.Do:
                {
                    switch ((SubCode)eventData.Parameters[(byte)ParameterCode.SubOperationCode])
                    {
                        case SubCode.BattleResult:
                            {
                                // Content holds the mode string, and Value holds the serialized
                                // user record.
                                string mode = (string)eventData.Parameters[(byte)ParameterCode.Content];
                                byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.Value];
                                // The old level must be read before User is replaced, or the
                                // comparison would see the new level twice. For example, old level
                                // 4 and new level 5 set JustUpLevel and store 1 under
                                // "<nickname>LevelUp".
                                int oldLevel = DataManager.Instance.User.Base.Level;
                                // The whole User is replaced by the deserialized record. Anything
                                // holding a reference to the previous User object keeps the old
                                // data.
                                DataManager.Instance.User = Serialization.Load<UserGameGun>(data, true);
                                if (oldLevel < DataManager.Instance.User.Base.Level)
                                {
                                    DataManager.Instance.JustUpLevel = true;
                                    // The PlayerPrefs key uses the nickname from the new record,
                                    // so the flag is stored per player on a shared device.
                                    PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "LevelUp", 1);
                                }
                                break;
                            }
                        case SubCode.Package:
                            {
                                // The Package event carries three strings, a status, an amount and
                                // a serial, which are written to the log.
                                string status = (string)eventData.Parameters[(byte)ParameterCode.Content];
                                string amount = (string)eventData.Parameters[(byte)ParameterCode.Content2];
                                string serial = (string)eventData.Parameters[(byte)ParameterCode.Content3];
                                Debug.Log("trang thai the " + status);
                                Debug.Log("so tien the " + amount);
                                Debug.Log("Seri the " + serial);
                                break;
                            }
                        // PurchaseVerify is received but needs no client-side action.
                        case SubCode.PurchaseVerify:
                            {
                                break;
                            }

                    }
                    break;
                }

            #region Clan

            case EventCode.LeaveClan:
                {
                   
                    break;
                }

            #endregion Clan
            case EventCode.StaticBattle:
                {

                    
                    break;
                }
            // Value says whether the ranking is global (1) or not, and Value2 selects the board.
            // DataList carries the ranked users as a serialized array.
            case EventCode.UpdateRank:
                {
                    int isGlobal = (int)eventData.Parameters[(byte)ParameterCode.Value];
                    int rankType = (int)eventData.Parameters[(byte)ParameterCode.Value2];
                    byte[] data = (byte[])eventData.Parameters[(byte)ParameterCode.DataList];
                    UserGameGun[] users = Serialization.LoadArray<UserGameGun>(data, true);
                    Debug.Log("isglobal " + isGlobal);
                    Debug.Log("rankType " + rankType);
                    // For global rankings, rankType 0 fills ListTopLevel, 1 fills ListTopPvP and 2
                    // fills ListTopBoss. Any other type, or a null array, leaves all three lists
                    // as they were.
                    if (isGlobal == 1)
                    {
                        if (rankType == 0 && users != null)
                        {
                            DataManager.Instance.ListTopLevel = users.ToList();
                        }
                        if (rankType == 1 && users != null)
                        {
                            DataManager.Instance.ListTopPvP = users.ToList();
                        }
                        if (rankType == 2 && users != null)
                        {
                            DataManager.Instance.ListTopBoss = users.ToList();
                        }
                    }
                    else if (users != null)
                    {
                        // A non-global ranking replaces the whole friend list with the ranked
                        // users and then appends the current user, so 3 ranked friends produce 4
                        // entries with the player included.
                        DataManager.Instance.User.FriendList = users.ToList();
                        DataManager.Instance.User.FriendList.Add(DataManager.Instance.User);
                    }
                    // The leaderboard refreshes whenever it exists. The friend panel refreshes
                    // only while it exists and its isShow flag is set.
                    if (LeaderboardsScreen.Instance)
                        LeaderboardsScreen.Instance.LoadRank();
                    if (FriendPanel.Instance && FriendPanel.Instance.isShow)
                        FriendPanel.Instance.LoadFriend();

                    break;
                }
            case EventCode.StaticTrainTroop:
                {
                    
                    break;
                }
            case EventCode.BattleTroopTraining:
				{
					break;
				}


        }

    }

    #region Login

    /// <summary>
    /// Unpacks a successful sign-in reply. It only acts when the Data parameter is present and
    /// holds a byte array. Otherwise it just logs.
    /// </summary>
    private void OnSignInOk(OperationResponse response)
    {
        object val;

        if (response.Parameters.TryGetValue((byte)ParameterCode.Data, out val))
        {
            // The as cast returns null for any other payload type, so a wrong type skips the
            // unpacking instead of throwing.
            var bytes = val as byte[];
            if (bytes != null)
            {
                var data = (byte[])response[(byte)ParameterCode.Data];

                ///Lấy toàn bộ dữ liệu user tương ứng với id nhận được từ login
                DataManager.Instance.User = Serialization.Load<UserGameGun>(data, true);
                // Logs MissionXml from the deserialized record before the next line overwrites it
                // with the Content string.
                Debug.Log("xml misssionload " +  DataManager.Instance.User.MissionXml); 
                // The mission XML comes from the separate Content parameter and replaces whatever
                // the serialized record held. It must be set before LoadMissionFinish runs below.
                DataManager.Instance.User.MissionXml = (string)response[(byte)ParameterCode.Content];
                Debug.Log("name "+ DataManager.Instance.User.Base.NickName);
                Debug.Log("xml misssionload loaded " + DataManager.Instance.User.MissionXml);
                Debug.Log("count item " + DataManager.Instance.User.UserRoles.Count);
                // The friend list is a second serialized array under the List parameter.
                data = (byte[])response[(byte)ParameterCode.List];
                UserGameGun[] friends = Serialization.LoadArray<UserGameGun>(data, true);
                // When the friend array is null, FriendList keeps whatever the deserialized user
                // held and Connected is not set, yet the scene change below still happens.
                if (friends != null)
                {
                    DataManager.Instance.User.FriendList = friends.ToList();
                    this.Connected = true;
                   
                   
                    foreach (UserGameGun us in DataManager.Instance.User.FriendList)
                    {
                        Debug.Log("friend " + us.Base.NickName);
                    }

                }

                // Runs after MissionXml is assigned, so mission loading sees the server's Content
                // string.
                DataManager.Instance.LoadMissionFinish();
                // Frees unused assets and forces a garbage collection before the scene switch,
                // after the large deserialization.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                // Loading by scene name requires "UI-Scene" to be included in the build's scene
                // list.
                SceneManager.LoadScene("UI-Scene");
            }
        }


        // Logged on every sign-in reply, including ones whose Data was missing or of the wrong
        // type.
        Debug.Log("OnSignIn Ok");

    }

    /// <summary>
    /// Builds GameZone objects from the ZonesList parameter, a dictionary whose key is a zone's
    /// GUID string and whose value is passed to InitData. It then shows the login panel and picks
    /// the first zone.
    /// </summary>
    private void OnZonesList(OperationResponse response)
    {
        object val;
        List<GameZone> zones = new List<GameZone>();

        if (response.Parameters.TryGetValue((byte)ParameterCode.ZonesList, out val))
        {
            // A ZonesList value that is not a Dictionary<string, string> becomes null through the
            // as cast, and the foreach then throws NullReferenceException.
            foreach (KeyValuePair<string, string> pair in val as Dictionary<string, string>)
            {
                // The key must be in a Guid format, or the Guid constructor throws FormatException
                // and no further zones are read.
                GameZone zone = new GameZone { ServerId = new Guid(pair.Key) };
                zone.InitData(pair.Value);
                zones.Add(zone);
                Debug.Log("gameZone " + zone.ZoneName);
            }
            // The login panel is only activated when the reply contains ZonesList, so a reply
            // without it leaves the user with no login panel.
            LoginPanel.Instance.mLoginPanel.SetActive(true);
            // Takes the first zone in the dictionary's enumeration order. An empty dictionary
            // makes zones[0] throw ArgumentOutOfRangeException. The sign-in senders later send
            // this zone id as bytes.
            DataManager.Instance.MyZone = zones[0].ServerId;
        }
    }

   
    #endregion


    /// <summary>
    /// Registration request. Its reply is handled by the RegisterXCT case, which signs in right
    /// away, and errors such as NickExist or EmailExist go through HandleErrorCode.
    /// </summary>
    public void SendReigister(string email, string pass, string nick, string Country, string idFB)
    {

        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.Email, email);
        dico.Add((byte)ParameterCode.Password, pass);
        // The same email is sent a second time under the Mail key, in addition to Email.
        dico.Add((byte)ParameterCode.Mail, email);
        dico.Add((byte)ParameterCode.NickName, nick);
        // The country goes in Content and the id in Content2.
        dico.Add((byte)ParameterCode.Content, Country);
        dico.Add((byte)ParameterCode.Content2, idFB);


        SendOperation((byte)OperationCode.RegisterXCT, dico, true);
    }
    /// <summary>
    /// Email/password sign-in. The SignIn value distinguishes the three sign-in senders: 0 here, 4
    /// in SendSignInFB and 2 in SendSignInByXCT.
    /// </summary>
    public void SendSignIn(string email, string pass)
    {

        var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SignIn, 0);
        dico.Add((byte)ParameterCode.Email, email);
        dico.Add((byte)ParameterCode.Password, pass);
		// Fixed "ew" strings are sent under Content and Content3 on every email sign-in.
		dico.Add((byte)ParameterCode.Content, "ew");
		dico.Add((byte)ParameterCode.Content3, "ew");
		// Sends the zone chosen in OnZonesList as a byte array, so this call must come after the
		// zone-list reply has set MyZone.
		dico.Add((byte)ParameterCode.VirtualServer, DataManager.Instance.MyZone.ToByteArray());

        SendOperation((byte)OperationCode.SignInXCT, dico, true);
    }
	/// <summary>
	/// Id-based sign-in (SignIn 4). The id is sent under the Email key, and no password is sent.
	/// </summary>
	public void SendSignInFB(string idFB)
	{

		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SignIn, 4);
		dico.Add((byte)ParameterCode.Email, idFB);

		// Like the email sign-in, this sends MyZone and so depends on OnZonesList having run.
		dico.Add((byte)ParameterCode.VirtualServer,DataManager.Instance.MyZone.ToByteArray());

		SendOperation((byte)OperationCode.SignInXCT, dico, true);
	}
    /// <summary>
    /// Sign-in by numeric id (SignIn 2). The id is sent as text under Email with the fixed password
    /// "no", and unlike the other two senders no VirtualServer zone is attached.
    /// </summary>
    public void SendSignInByXCT(int idXCT)
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SignIn, 2);
        dico.Add((byte)ParameterCode.Email, idXCT.ToString());
        dico.Add((byte)ParameterCode.Password, "no");
        SendOperation((byte)OperationCode.SignInXCT, dico, true);
    }

    #region //////Gen du lieu cho user///////////
    /// <summary>
    /// Sends the UnlockedNextArena sub-operation with the chosen arena index in Value.
    /// </summary>
    public void SendSelectArena(int index)
    {
        var dico = new Dictionary<byte, object>();
        // The SubCode enum value is stored in the dictionary as-is. The reply and event handlers
        // read the same key back by casting to SubCode.
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UnlockedNextArena);
        dico.Add((byte)ParameterCode.Value, index);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    
	/// <summary>
	/// UpdateSlotChest with the slot index in Value and the new value in Value2.
	/// SendUpdateRewardSpin sends the same sub-code with a chest id and a count.
	/// </summary>
	public void SendUpdateChestSlot(int index, int value)
	{
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateSlotChest);
		dico.Add((byte)ParameterCode.Value, index);
		dico.Add((byte)ParameterCode.Value2, value);
		SendOperation((byte)OperationCode.Do, dico, true);
	}
	/// <summary>
	/// OpenSlotChest sends the chest index in Value and the slot in Value2.
	/// </summary>
	public void SendOpenChest(int indexChest, int slot)
	{
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.OpenSlotChest);
		dico.Add((byte)ParameterCode.Value, indexChest);  
		dico.Add((byte)ParameterCode.Value2, slot);      
		SendOperation((byte)OperationCode.Do, dico, true);
	}

    //////////////Exp///////////gọi khi up
    public void SendUpExpHero(int idHero, int exp)
    {
        // UpExpHero with the hero id in RoleId and the experience in Value. SendUpExp sends the
        // same sub-code with Value and Content instead, so the server must tell them apart by the
        // parameters present.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpExpHero);
        dico.Add((byte)ParameterCode.RoleId, idHero);  
        dico.Add((byte)ParameterCode.Value, exp);       

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    /// <summary>
    /// The gold and gem amounts go out under the UpExp sub-code, gold in Value and gems in Value2.
    /// </summary>
    public void SendGoldGems(int goldAdd, int gemsAdd)
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpExp);
        dico.Add((byte)ParameterCode.Value, goldAdd);
        dico.Add((byte)ParameterCode.Value2, gemsAdd);        
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    /// <summary>
    /// UpdateArena carries no parameters beyond the sub-code.
    /// </summary>
    public void SendUnlockNextArena()
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateArena);

        SendOperation((byte)OperationCode.Do, dico, true);
    }   
    /// <summary>
    /// FreeNPC with four ints: role id, number of days, element and count. SendRequireCard uses the
    /// same sub-code with three ints.
    /// </summary>
    public void SendAddRole(int idRole, int numDays, int elem, int count)
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.FreeNPC);
        dico.Add((byte)ParameterCode.Value, idRole);
		dico.Add((byte)ParameterCode.Value2, numDays);
	    dico.Add((byte)ParameterCode.Value3, elem);
	    dico.Add((byte)ParameterCode.Value4, count);
        SendOperation((byte)OperationCode.Do, dico, true);        
    }
	public void SendRequireCard(int idCard,  int iCount, int goldBuy)
	{
		// Card id, count and gold price fill Value through Value3 under FreeNPC, with no Value4,
		// which tells it apart from SendAddRole.
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.FreeNPC);
		dico.Add((byte)ParameterCode.Value, idCard);
		dico.Add((byte)ParameterCode.Value2, iCount);
		dico.Add((byte)ParameterCode.Value3, goldBuy);
	
		SendOperation((byte)OperationCode.Do, dico, true);
	}
    
    public void SendUpLevelCard(int idCard)
    {
        // UpLevelCard identifies the card through RoleId, the key the hero sender also uses.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpLevelCard);
        dico.Add((byte)ParameterCode.RoleId, idCard); 

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendCardSetSlot(int idCard,int Slot,int ielem)
    {
	    // SetSlot puts the card id in RoleId, the slot in Value and the element in Value2.
	    var dico = new Dictionary<byte, object>();
	    dico.Add((byte)ParameterCode.SubOperationCode, SubCode.SetSlot);
	    dico.Add((byte)ParameterCode.RoleId, idCard);
	    dico.Add((byte)ParameterCode.Value, Slot);
		dico.Add((byte)ParameterCode.Value2, ielem);
	    SendOperation((byte)OperationCode.Do, dico, true);
    }

    #endregion

    #region Gửi Yêu cầu lên thông tin lên server

    //////////////////////Len thong tin Clan////////////////
    public void SendCreateClan(String name, int icon, string Desc, int type, int requireVictory,string location)
    {
        // Clan creation puts strings in Content through Content3 (name, description, location) and
        // ints in Value through Value3 (icon, type, required victories).
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.CreateClan);
        dico.Add((byte)ParameterCode.Content, name);
        dico.Add((byte)ParameterCode.Content2, Desc);
        dico.Add((byte)ParameterCode.Content3, location);
        dico.Add((byte)ParameterCode.Value, icon);
        dico.Add((byte)ParameterCode.Value2, type);
        dico.Add((byte)ParameterCode.Value3, requireVictory);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    /// <summary>
    /// RequestClan with no filters. SendSearchClan sends the same sub-code with filter parameters.
    /// </summary>
    public void SendRequestClan()
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.RequestClan);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendViewClan(int id)
    {
        // ViewClan, JoinClan and LeaveClan each carry only the clan id in Value.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ViewClan);
        dico.Add((byte)ParameterCode.Value, id);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendJoinClan(int idClan)
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.JoinClan);
        dico.Add((byte)ParameterCode.Value, idClan);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendLeaveClan(int idClan)
    {
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LeaveClan);
        dico.Add((byte)ParameterCode.Value, idClan);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendUpdateClan(int icon, string Desc, int type, int requireVictory)
    {
        // EditClan reuses CreateClan's slots for description, icon, type and victories, but sends
        // no name or location.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.EditClan);
        dico.Add((byte)ParameterCode.Content2, Desc);
        dico.Add((byte)ParameterCode.Value, icon);
        dico.Add((byte)ParameterCode.Value2, type);
        dico.Add((byte)ParameterCode.Value3, requireVictory);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendInviteClan(String nickname)
    {
        // Invite with the target nickname in Content.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.Invite);
        dico.Add((byte)ParameterCode.Content, nickname);


        SendOperation((byte)OperationCode.Do, dico, true);
    }


    ////////////////Battle ////////////////////

    public void SendQuitBattle()
    {
        // QuitBattle with no parameters. Its reply is read in OnResponse under the same sub-code.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.QuitBattle);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendBattleReady(string myEnemy, string myteam, int arena, int mode)
    {
        // BattleReady sends the enemy and team strings in Content and Content2, and the arena and
        // mode in Value and Value2. A BattleReady event is handled separately in OnEvent.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.BattleReady);
        dico.Add((byte)ParameterCode.Content, myEnemy);
        dico.Add((byte)ParameterCode.Content2, myteam);

        dico.Add((byte)ParameterCode.Value, arena);
        dico.Add((byte)ParameterCode.Value2, mode);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendBattleStart()
    {
        // BattleStart with no parameters.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.BattleStart);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
	public void SendDestroyTower(int isTowerMain, string team,int victoryPointLose=0)
	{
		// Sent under BattleTroopTrainingReceive. The tower flag goes in Value, the victory points
		// in Value2 (0 when the caller omits them), and the team in Content.
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.BattleTroopTrainingReceive);
		dico.Add((byte)ParameterCode.Value, isTowerMain);
        dico.Add((byte)ParameterCode.Value2, victoryPointLose);
		dico.Add((byte)ParameterCode.Content, team);
		SendOperation((byte)OperationCode.Do, dico, true);
	}

    public void SendRemoveLog(int idLog)
    {
        // RemoveLog with the log id in Value. Its reply is read in OnResponse.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.RemoveLog);
        dico.Add((byte)ParameterCode.Value, idLog);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendKick(int idUser)
    {
        // KickUser with the user id in Value.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.KickUser);
        dico.Add((byte)ParameterCode.Value, idUser);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendRequestAI()
    {
        // RequestAIBattle with no parameters. SendRequestAIPvP sends the separate RequestAiPvP
        // sub-code.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.RequestAIBattle);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

	public void SendSpawnLog(string flagSpawnDelete,string Team,string Resource, Vector3 Pos, int  minute, int second, int milisecond)
	{
		// The spawn log is sent under the SpawmLog sub-code exactly as spelled in the enum.
		var dico = new Dictionary<byte, object>();

		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.SpawmLog);
		dico.Add((byte)ParameterCode.Content, flagSpawnDelete);
		dico.Add((byte)ParameterCode.Content2, Team);
		dico.Add((byte)ParameterCode.Content3, Resource);
		// The position is split into its three float components under the X, Y and Z keys.
		dico.Add((byte)ParameterCode.X, Pos.x);
		dico.Add((byte)ParameterCode.Y, Pos.y);
		dico.Add((byte)ParameterCode.Z, Pos.z);
		// The timestamp is sent as three separate ints (minute, second, millisecond), not as a
		// single value.
		dico.Add((byte)ParameterCode.Value, minute);
		dico.Add((byte)ParameterCode.Value2, second);
		dico.Add((byte)ParameterCode.Value3, milisecond);

		SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendRequestReplayBattle(int idBattle)
    {
        // LoadBattleById with the battle id in Value.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LoadBattleById);
        dico.Add((byte)ParameterCode.Value, idBattle);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    /////////////////////////////Battle///////////////////////////////////
	public void SendInviteBattle(string NickOpponent,int Arena,int Mode,string chat)
	{
		// InviteBattle with the opponent in Content and a chat line in Content2. SendInviteRoom
		// reuses this sub-code with a room name in Content2.
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.InviteBattle);
		dico.Add((byte)ParameterCode.Content, NickOpponent);
		dico.Add((byte)ParameterCode.Value, Arena);
		dico.Add((byte)ParameterCode.Value2, Mode);
		dico.Add((byte)ParameterCode.Content2, chat);
		SendOperation((byte)OperationCode.Do, dico, true);
	}
	public void SendAcceptBattle(string NickInvite,int Arena,int Mode)
	{
		// AcceptBattle names the inviter in Content, with the arena and mode in Value and Value2.
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.AcceptBattle);
		dico.Add((byte)ParameterCode.Content, NickInvite);
		dico.Add((byte)ParameterCode.Value, Arena);
		dico.Add((byte)ParameterCode.Value2, Mode);
		SendOperation((byte)OperationCode.Do, dico, true);
	}
	public void SendCreateFriendMatchFinish(string NickEnemy,int Arena,int Mode)
	{
		// CreateBattle uses the same nickname, arena and mode layout as AcceptBattle.
		var dico = new Dictionary<byte, object>();
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.CreateBattle);
		dico.Add((byte)ParameterCode.Content, NickEnemy);
		dico.Add((byte)ParameterCode.Value, Arena);
		dico.Add((byte)ParameterCode.Value2, Mode);
		SendOperation((byte)OperationCode.Do, dico, true);
	}
	public void SendChatClan(string text)
	{
		var dico = new Dictionary<byte, object>();
		// ChatClan sends the message text in Content.
		dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ChatClan);
		dico.Add((byte)ParameterCode.Content, text);

		SendOperation((byte)OperationCode.Do, dico, true);
	}
    ////////////////Tìm kiếm clan////////////////////

    public void SendSearchClan(int minMem, int clanPoint, int onlyClan,string location,string clanName)
    {
        // Same RequestClan sub-code as SendRequestClan, but with filters: minimum members, clan
        // points and the only-clan flag in Value through Value3, and location and name in Content
        // and Content2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.RequestClan);
        dico.Add((byte)ParameterCode.Value, minMem);
        dico.Add((byte)ParameterCode.Value2, clanPoint);
        dico.Add((byte)ParameterCode.Value3, onlyClan);
        dico.Add((byte)ParameterCode.Content, location);
        dico.Add((byte)ParameterCode.Content2, clanName);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    ////////////////Thông báo kết thúc trận đấu lên service////////////////////
    public void SendEndGame(string iWinTeam,int totalKill , int goldReward,string modePlay)
    {
        // Reports the match result under BattleResult. The Do event with that sub-code in OnEvent
        // replaces DataManager's User and flags a level-up.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.BattleResult);
        dico.Add((byte)ParameterCode.Content, iWinTeam);//String
        dico.Add((byte)ParameterCode.Value, totalKill);//int
        dico.Add((byte)ParameterCode.Value2, goldReward);//int
        dico.Add((byte)ParameterCode.Content2, modePlay);//String

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendShareBattle(int id)
    {
        // ShareBattleResult with only the battle id in Value. SendSubmitScore sends the same
        // sub-code with a string and two ints.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ShareBattleResult);
        dico.Add((byte)ParameterCode.Value, id);
        SendOperation((byte)OperationCode.Do, dico, true);
    }

    /////////////////Call AI LOW LEVEL//////////////////////////////
    public void SendRequestAIPvP()
    {
        // RequestAiPvP with no parameters.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.RequestAiPvP);

        SendOperation((byte)OperationCode.Do, dico, true);
    }
    //////////////////////Friend///////////////////
    public void SendListFriend(string myidFB, string list)
    {
        // AddFriendList sends the caller's id and a list string in Content and Content2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.AddFriendList);
        dico.Add((byte)ParameterCode.Content, myidFB);
        dico.Add((byte)ParameterCode.Content2, list);

        SendOperation((byte)OperationCode.Do, dico, true);
    }


    /////////////////Chiến dịch///////////////////
    public void SendConquestList()
    {
        // ConquestList with no parameters. The reply is deserialized in OnResponse as a
        // GameObjList of UserGameCL entries.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ConquestList);


        SendOperation((byte)OperationCode.Do, dico, true);
    }

    //////////////////////Package//////////////////////////////////


    public void SendPackage(int key, string value, string PayType)
    {

        // Package sends the key in Value, the value string in Content and the pay type in
        // Content2. Results can arrive both as a Do reply and as a Package event carrying status,
        // amount and serial.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.Package);

        dico.Add((byte)ParameterCode.Value, key);
        dico.Add((byte)ParameterCode.Content, value);
        dico.Add((byte)ParameterCode.Content2, PayType);

        SendOperation((byte)OperationCode.Do, dico, true);
    }


    #endregion
    /// <summary>
    /// //////////////////////cross 
    /// </summary>
    public void SendCheckLoginXCT(int idUser, string accessToken)
    {
        // Sent as the CrossSend operation itself, not as a Do sub-operation, with the user id in
        // Value and the token in Content.
        var dico = new Dictionary<byte, object>();

        dico.Add((byte)ParameterCode.Value, idUser);
        dico.Add((byte)ParameterCode.Content, accessToken);
        SendOperation((byte)OperationCode.CrossSend, dico, true);
    }

    public void SendCheckLoginXCT1(int idUser, string accessToken)
    {
        // Same parameters as SendCheckLoginXCT but sent as Authenticate. A successful Authenticate
        // reply triggers no client action.
        var dico = new Dictionary<byte, object>();

        dico.Add((byte)ParameterCode.Value, idUser);
        dico.Add((byte)ParameterCode.Content, accessToken);
        SendOperation((byte)OperationCode.Authenticate, dico, true);
    }

    public void SendUpdateTutorial(int index)
    {
        // UpdateTutorial with the tutorial step index in Value.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateTutorial);
        dico.Add((byte)ParameterCode.Value, index);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendCheckGift(string CashGift)
    {
        // CheckGift with the code in Content. Its reply carries a Data payload.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.CheckGift);
        dico.Add((byte)ParameterCode.Content, CashGift);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendLoadTown()
    {
        // LoadTown with no parameters.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LoadTown);
        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendSaveBuildTown(string XMLString)
    {
        // The town layout is sent as an XML string in Content.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.SaveBuildTown);
        dico.Add((byte)ParameterCode.Content, XMLString);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendLoadBuildingEnemy(string Nick, int idBattle)
    {
        // LoadBuildingEnemy with a nickname and a battle id. Its reply brings two nicknames, an
        // arena and a serialized UserGameCL. SendJoinRoom sends this same sub-code with a room
        // name.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LoadBuildingEnemy);
        dico.Add((byte)ParameterCode.Content, Nick);
        dico.Add((byte)ParameterCode.Value, idBattle);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendCreateTroopTranning(int idUnit, int count)
    {
        // CreateTroopTranning with the unit id in Value and the count in Value2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.CreateTroopTranning);
        dico.Add((byte)ParameterCode.Value, idUnit);
        dico.Add((byte)ParameterCode.Value2, count);

        SendOperation((byte)OperationCode.Do, dico, true);
    }

    /// <summary>
    /// apply Card
    /// </summary>
    public void SendCardSpawnUser(int idUnit, int count)
    {
        // Sent under ApplyingCardOwnBarrack with the same unit id and count layout as the
        // troop-training request.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ApplyingCardOwnBarrack);
        dico.Add((byte)ParameterCode.Value, idUnit);
        dico.Add((byte)ParameterCode.Value2, count);

        SendOperation((byte)OperationCode.Do, dico, true);

    }
    /// <summary>
    /// FBInvite
    /// </summary>
    public void SendFBInvite(string list)
    {
        // FBInvite with the list string in Content.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.FBInvite);
        dico.Add((byte)ParameterCode.Content, list);
        SendOperation((byte)OperationCode.Do, dico, true);

    }
    public void SendSubmitScore(string keySong, int diff, int score)
    {
        var dico = new Dictionary<byte, object>();
        // Shares the ShareBattleResult sub-code with SendShareBattle, sending the song key in
        // Content and the difficulty and score in Value and Value2.
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.ShareBattleResult);
        dico.Add((byte)ParameterCode.Content, keySong);
        dico.Add((byte)ParameterCode.Value, diff);
        dico.Add((byte)ParameterCode.Value2, score);
        SendOperation((byte)OperationCode.Do, dico, true);

    }
    public void SendUpdateMission(int _MissionUnlock, int _starsMissionFinished, int _killZombie, int _killEnemy, int _killBoss, int _KillBase)
    {

        var dico = new Dictionary<byte, object>();
        // UpdateMission sends the first two counts as floats under X and Y, and the four kill
        // counters as ints under Value through Value4.
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateMission);
        // The int-to-float cast is exact only up to 16,777,216. For example, 16,777,217 is sent as
        // 16,777,216.
        dico.Add((byte)ParameterCode.X, (float)_MissionUnlock);
        dico.Add((byte)ParameterCode.Y, (float)_starsMissionFinished);
        dico.Add((byte)ParameterCode.Value, _killZombie);
        dico.Add((byte)ParameterCode.Value2, _killEnemy);
        dico.Add((byte)ParameterCode.Value3, _killBoss);
        dico.Add((byte)ParameterCode.Value4, _KillBase);

        SendOperation((byte)OperationCode.Do, dico, true);

    }
    ////////////////////Sử dụng Item//////////////////
    public void SendUseItem(int idItem,int iCount)
    {
        // UpdateItemToUser with the item id in Value and the count in Value2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateItemToUser);
        dico.Add((byte)ParameterCode.Value, idItem);
        dico.Add((byte)ParameterCode.Value2, iCount);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendUpdateKill(int AddEnemyKill ,int AddBossKill,int AddZombieKill,int AddBaseKill)
    {
        // UpdateKill sends four kill counts in Value through Value4, ordered enemy, boss, zombie,
        // base, which differs from the order of the kill values in SendUpdateMission.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateKill);
        dico.Add((byte)ParameterCode.Value, AddEnemyKill);
        dico.Add((byte)ParameterCode.Value2, AddBossKill);
        dico.Add((byte)ParameterCode.Value3, AddZombieKill);
        dico.Add((byte)ParameterCode.Value4, AddBaseKill);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendUpExp(int iExp ,string _mode)
    {
        // Same UpExpHero sub-code as SendUpExpHero, but with the experience in Value and a mode
        // string in Content, and no RoleId.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpExpHero);
        dico.Add((byte)ParameterCode.Value, iExp);
        dico.Add((byte)ParameterCode.Content, _mode);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void SendUpdateRewardSpin(int idChest,int icount)
    {
        // Sends the UpdateSlotChest sub-code that SendUpdateChestSlot uses, with a chest id in
        // Value and a count in Value2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateSlotChest);
        dico.Add((byte)ParameterCode.Value, idChest);
        dico.Add((byte)ParameterCode.Value2, icount);
        SendOperation((byte)OperationCode.Do, dico, true);
    }
    public void RequestUpdateRank(int _ranktype,int iGlobal)
    {
        // Requests a ranking with the rank type in Value and the global flag in Value2. Results
        // arrive as an UpdateRank event.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.UpdateRank);
        dico.Add((byte)ParameterCode.Value, _ranktype);
        dico.Add((byte)ParameterCode.Value2, iGlobal);
        SendOperation((byte)OperationCode.Do, dico, true);

    }

    //////////////////////////FRIEND/////////////////////////////

    public void AddFriend(int idPlayer, int _iAdd)
    {
        // Add-friend by numeric id: the action code goes in Value and the player id in Value2. The
        // outcome comes back as an AddFriend event with result codes 1, 2, -1 or -2.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.AddFriend);
        dico.Add((byte)ParameterCode.Value, _iAdd);
        dico.Add((byte)ParameterCode.Value2, idPlayer);
        SendOperation((byte)OperationCode.Do, dico, true);

    }
    public void AddFriendByNick(string _nickname, int _iAdd)
    {
        // Add-friend by nickname: Value2 is fixed at -1 in place of an id, and the nickname is
        // sent in Content.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.AddFriend);
        dico.Add((byte)ParameterCode.Value, _iAdd);
        dico.Add((byte)ParameterCode.Value2, -1);
        dico.Add((byte)ParameterCode.Content, _nickname);
        SendOperation((byte)OperationCode.Do, dico, true);

    }

    //////////////////,Chon avavtar///////////////lưu lại cho người chơi///
    public void SendSelectAvatar(int iAvatar)
    {
        // The chosen avatar index is sent under the Avata sub-code.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.Avata);
        dico.Add((byte)ParameterCode.Value, iAvatar);
        SendOperation((byte)OperationCode.Do, dico, true);
    }


    public void SendJoinRoom(string roomName)
    {
        // Joining a room reuses the LoadBuildingEnemy sub-code, with the room name in Content
        // where SendLoadBuildingEnemy puts a nickname.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LoadBuildingEnemy);
        dico.Add((byte)ParameterCode.Content, roomName);
        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendLeaveRoom()
    {
        // LeaveRoom with no parameters.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.LeaveRoom);
        SendOperation((byte)OperationCode.Do, dico, true);
    }

    public void SendInviteRoom(string roomName, string playerName)
    {
        // Reuses InviteBattle with the invited player in Content and the room in Content2. The
        // invite event OnEvent handles uses the same two slots for the inviter and the room.
        var dico = new Dictionary<byte, object>();
        dico.Add((byte)ParameterCode.SubOperationCode, SubCode.InviteBattle);
        dico.Add((byte)ParameterCode.Content, playerName);
        dico.Add((byte)ParameterCode.Content2, roomName);
        SendOperation((byte)OperationCode.Do, dico, true);
    }



}
