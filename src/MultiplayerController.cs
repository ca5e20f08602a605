/*
 * Wraps Google Play Games real-time multiplayer for a two-player match: it signs the user in,
 * finds or accepts one opponent, and exchanges small binary messages while the match runs. A
 * lazily created singleton configures and activates the platform once. It passes itself as the
 * listener to every room call here, so platform callbacks come back to this class and are routed
 * to the menu UI, the scene loader and the in-game objects. Each successful sign-in path sets the
 * shared authenticated flag and starts the saved-game timer, and the silent and dialog paths also
 * fetch pending invitations once. Every message starts with a version byte and a one-letter code,
 * and the receiver acts on it only when the code, exact length and version all match.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using SimpleJSON;
using Assets.All_Scripts;
using GooglePlayGames.BasicApi;




/// <summary>
/// Implements the platform's real-time listener interface, so room setup, connection, peer and
/// message events arrive on this object's methods.
/// </summary>
public class MultiplayerController : RealTimeMultiplayerListener
{

    #region Singleton
    /// <summary>
    /// Private so the only way to get an instance is through Instance, which makes sure the
    /// platform is initialized and activated only once per instance.
    /// </summary>
    private MultiplayerController()
    {

        // Field initializers run before this body, so _updateMessageLength is already 14 here and
        // sets the list's capacity.
        _updateMessage = new List<byte>(_updateMessageLength);
        // Enables saved games and routes incoming invitations to OnInvitationReceived, which is
        // how invitations reach this class while the app is running.
        PlayGamesClientConfiguration config = new
           PlayGamesClientConfiguration.Builder().EnableSavedGames()
           .WithInvitationDelegate(OnInvitationReceived)
           .Build();
        // The configuration has to be passed to InitializeInstance before Activate so the
        // activated platform uses it.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        Debug.Log(" <<<<<<<<< Мултиплеер контроллер проиницыализирован!!! >>>>>>>>>>");

    }

    /// <summary>
    /// Created on first access to Instance and kept for the rest of the run.
    /// </summary>
    private static MultiplayerController _instance = null;

    /// <summary>
    /// Every caller shares the one controller, so fields such as status_Multiplayer and
    /// mIncomingInvitation are seen by all of them.
    /// </summary>
    public static MultiplayerController Instance
    {
        get
        {
            // The constructor runs only when no instance exists yet, so later calls return the
            // same object without configuring the platform again.
            if (_instance == null)
            {
                _instance = new MultiplayerController();
            }
            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// Holds the first byte of the most recently received message and is compared with
    /// _protocolVersion in each branch of OnRealTimeMessageReceived.
    /// </summary>
    private byte messageVersion;  // протокол версии сообщений
    private List<byte> _updateMessage;
    /// <summary>
    /// Set to Time.time when a room connects and on each hand-rotation message from the other
    /// player, so it records when the opponent was last heard from.
    /// </summary>
    public float lastUpdateTime;
    /// <summary>
    /// Gates Send_Rot_Ruka and Fire_strela. OnRoomConnected sets it to true and OnPeersDisconnected
    /// sets it to false; the other send methods do not check it.
    /// </summary>
    private bool status_Multiplayer;   // Подключены ли к игре по сети

    // Версия протокола и длины сообщений
    private byte _protocolVersion = 3;
    /// <summary>
    /// Each length below is the exact byte count a message must have to be accepted: a version
    /// byte, a code byte and then the payload, with each float taking 4 bytes.
    /// </summary>
    private int _updateMessageLength = 14;
    private int _finishMessageLength = 6;
    /// <summary>
    /// For example, 1 version byte plus 1 code byte plus two 4-byte floats gives the 10 bytes of an
    /// 'R' message.
    /// </summary>
    private int _update_hand = 10;
    /// <summary>
    /// 2 header bytes plus four 4-byte floats gives the 18 bytes of an 'O' message.
    /// </summary>
    private int _fire = 18;
    private int _status_chit = 3;
    /// <summary>
    /// Used as the length for both 'D' and 'C' messages, which carry no payload beyond the 2 header
    /// bytes.
    /// </summary>
    private int _status_dead_enemy = 2;
    /// <summary>
    /// A 'U' message is only the 2 header bytes, but it is accepted only when its version is higher
    /// than this build's.
    /// </summary>
    private int _status_update_for_future = 2;
    private int _send_ping = 3;
    private int _new_pers = 3;
    /// <summary>
    /// An 'I' message is the 2 header bytes plus one byte saying whose turn it is.
    /// </summary>
    private int _send_wait = 3;

    public string my_nik_name = "Player 1";
    public string nik_name_enemy = "Player 2";

    // Инициируем вход в систему, затем начинаем игру, если вход в систему прошел успешно
    public void SignInAndStartMPGame()
    {
        // Interactive sign-in behind the multiplayer menu. Whether the user signs in now or was
        // already signed in, the same panel changes, flag and delayed timer start follow; on
        // failure the connect panel opens with its failure text.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log(" <<<<<<<<<< мы могли бы начать нашу игру сейчас ( SignInAndStartMPGame )  " + PlayGamesPlatform.Instance.localUser.userName + " >>>>>>>>>>");
                    //Меняем панель ( Например->Open_Multiplaer_Panel("press_button_play"); )
                    Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
                    // The wait panel is hidden first, so the connect panel replaces it instead of
                    // showing on top of it.
                    Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel");

                    Status_Scene.Inst.Status_localUser_authenticated = true;

                    // The saved-game timer starts half a second after sign-in instead of at once.
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        Unity_SavedGame.Instance.Timer_Start();
                    });

                }
                else
                {

                    Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
                    // Brings the user back to the connect panel with the failure text, so they can
                    // try again.
                    Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");

                    Debug.Log("<<<<<<<<<<<< Подключится не удалось ( SignInAndStartMPGame ) >>>>>>>>>>>>>");
                }
            });
        }
        else
        {
            Debug.Log("<<<<<<<<<<<<<< Мы уже подключены  ( SignInAndStartMPGame ) >>>>>>>>>>>>>");
            //Меняем панель ( Например->Open_Multiplaer_Panel("press_button_play"); )
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel");

            Status_Scene.Inst.Status_localUser_authenticated = true;

            DOVirtual.DelayedCall(0.5f, () =>
            {
                Unity_SavedGame.Instance.Timer_Start();
            });
        }
    }

    // Метод попытки авторизации но если неполучится выводим приглашение 
    // и кнопку для перервгистраци
    public void TrySilentSignIn()
    {
        // Tries a silent sign-in first; the second argument to Authenticate asks for no dialog. If
        // that fails, the dialog-based SignIn runs two seconds later, so a user not yet signed in
        // still gets a prompt.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {

            PlayGamesPlatform.Instance.Authenticate((bool success) =>

            {
                if (success)
                {
                    Debug.Log("<<<<<<<<<<<<<<<< Зарегистрировались Удачно ( TrySilentSignIn ) >>>>>>>>>>>>>>>>>>>>>");

                    // Pending invitations are fetched only after authentication, because the
                    // platform needs a signed-in user to list them.
                    Get_All_Invitations(); //Получить все приглашения

                    Status_Scene.Inst.Status_localUser_authenticated = true;

                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        Unity_SavedGame.Instance.Timer_Start();
                    });

                }
                else
                {
                    Debug.Log("<<<<<<<<<<<<<<<<< Зарегистрировались Не удалось ( TrySilentSignIn ) >>>>>>>>>>>>>>>>>>>>>>");

                    DOVirtual.DelayedCall(2, () =>
                    {
                        // Falls back to the sign-in dialog; if that also fails, SignIn only logs
                        // and no further attempt is made here.
                        SignIn();
                    });

                }
            }, true);
        }
        else
        {
            Get_All_Invitations(); //Получить все приглашения

            Debug.Log("<<<<<<<<<<<<<<<<<<< Мы уже зареганы ( TrySilentSignIn ) >>>>>>>>>>>>>>>>>>>>");
            Status_Scene.Inst.Status_localUser_authenticated = true;

            DOVirtual.DelayedCall(0.5f, () =>
            {
                Unity_SavedGame.Instance.Timer_Start();
            });

        }
    }

    // регистрируемся с помощью диалога
    public void SignIn()
    {
        // Dialog-based sign-in used as the fallback of TrySilentSignIn. Unlike the other two
        // paths, it starts the saved-game timer straight away, with no delay.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Get_All_Invitations(); // Получить все приглашения

                    Debug.Log("<<<<<<<<<<<<<<<< Зарегистрировались Удачно ( SignIn ) 22>>>>>>>>>>>>>>>>>>>>>");
                    Status_Scene.Inst.Status_localUser_authenticated = true;
                    Unity_SavedGame.Instance.Timer_Start();
                }
                else
                {
                    Debug.Log("<<<<<<<<<<<<<<<<< Зарегистрировались Не удалось ( SignIn ) >>>>>>>>>>>>>>>>>>>>>>");
                }
            }
            );
        }
        else
        {
            Get_All_Invitations();
            Debug.Log("<<<<<<<<<<<<<<<<<<< Мы уже зареганы ( SignIn ) >>>>>>>>>>>>>>>>>>>>");
            Status_Scene.Inst.Status_localUser_authenticated = true;
            Unity_SavedGame.Instance.Timer_Start();
        }
    }
    // Выходим
    public void SignOut()
    {
        // Signs out of the platform and clears the shared flag so other code sees the user as
        // signed out. It does not leave a room or reset status_Multiplayer.
        Debug.Log("<<<<<<<<<<<<<<<<<< Выход из гугловского акаунта ( SignOut ) >>>>>>>>>>>>>>>>>>");
        PlayGamesPlatform.Instance.SignOut();

        Status_Scene.Inst.Status_localUser_authenticated = false;

    }

    // проверяем, зарегистрированы ли, чтобы начать поиск оппонена
    public bool IsAuthenticated()
    {
        // Reads the platform's state directly instead of Status_Scene's flag, so it stays correct
        // even if that flag was not updated.
        return PlayGamesPlatform.Instance.localUser.authenticated;
    }





    //------ Логика сватовства -----/




    // проверяем, авторизованы ли, затем запускаем сервис сватовства, чтобы найти оппонента
    public void StartMatchMaking()
    {
        // Quick match with random players: the platform picks an opponent, and progress and the
        // result come back through OnRoomSetupProgress and OnRoomConnected.
        Debug.Log("<<<<<<<<<<<<<<<<<< ЗАПУСК службы сватовства   -простой- ( StartMatchMaking ) >>>>>>>>>>>>>>>>>>");
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(minimumOpponents, maximumOpponents, gameVariation, this);
    }

    // запускаем инвайтов, чтобы начать игру с определенным игроком
    public void StartMatchMaking_Create_invitation() // Создать приглашение
    {
        // Opens the platform's own screen for choosing whom to invite. Nothing happens unless
        // GlobalVariables.Invitation is set, which gates all invitation handling in this class.
        if (GlobalVariables.Invitation)
        {
            Debug.Log("<<<<<<<<<<<<<<<<<< ЗАПУСК службы сватовства   -ПРИГЛАШАЛКА- ( StartMatchMaking_Create_invitation ) >>>>>>>>>>>>>>>>>>");
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(minimumOpponents, maximumOpponents, gameVariation, this);
        }

    }


    // Пришлашение для открытия диалога приглошений
    public void Show_invitation()
    {
        // Opens the platform inbox, where the user can accept a received invitation; joining then
        // goes through the same room callbacks as the other matchmaking calls.
        if (GlobalVariables.Invitation)
        {
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }
    }

    // Попало приглашение если приглашение входящее
    public void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
        // Called by the platform for each incoming invitation. It is accepted at once only when
        // the platform asks for auto-accept and the native-invitation flag is set. Outside
        // MainGame_2 the user is shown a prompt, and during a match the invitation is declined.
        if (GlobalVariables.Invitation)
        {
            Debug.Log("<<<<<<<<<<<<<< ЭСТЬ ПРИГЛАШЕНИЕ ( OnInvitationReceived ) >>>>>>>>>>>>>>>");

            if (shouldAutoAccept && Status_Scene.Inst.status_create_inv_native_rezult)
            {
                PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitation.InvitationId, this);
                Debug.Log("<<<<<<<<<<<<<< Приняли приглашение ( OnInvitationReceived ) 1 >>>>>>>>>>>>>>>");
            }
            else
            {
                // Reads the scene name stored in Status_Scene; Get_All_Invitations asks
                // SceneManager for the active scene instead.
                if (Status_Scene.Inst.what_is_this_scene != "MainGame_2")
                {
                    // Stored so that AcceptInvitation_Click_Play or AcceptInvitation_Click_Cancel
                    // can act on it when the user answers the prompt.
                    mIncomingInvitation = invitation;

                    //Проверяем на дурака
                    if (mIncomingInvitation != null)
                    {

                        // Extract the invitation details...
                        string who = (mIncomingInvitation.Inviter != null &&
                            mIncomingInvitation.Inviter.DisplayName != null) ?
                            mIncomingInvitation.Inviter.DisplayName : "Someone";


                        Texture2D somePicture = (mIncomingInvitation.Inviter != null && mIncomingInvitation.Inviter.Player != null) ?
                            mIncomingInvitation.Inviter.Player.image : null;


                        // The name is read now and used three seconds later. The panel is shown
                        // only if the invitation canvas reports that its panels are running at
                        // that moment.
                        DOVirtual.DelayedCall(3, () =>
                        {
                            Debug.Log("<<<<<<<<<<<<<< Показываем панель с уведомлением о приглашении ( OnInvitationReceived ) 2 >>>>>>>>>>>>>>>");


                            if (Canvas_Invitation_Controller.Instance._status_run_panels)
                            {
                                Canvas_Invitation_Controller.Instance.Show_Canvas_invitation(true, who);
                            }

                        });

                    }

                }
                else
                {
                    // Any exception from these UI calls is ignored, so the invitation below is
                    // still declined.
                    try // Панели лобби в матче уже нет
                    {
                        Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);

                        Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
                        Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
                    }
                    catch (Exception)
                    {

                    }

                    mIncomingInvitation = invitation;
                    // Declines the invitation just stored, so a player in a match is never pulled
                    // into a second room.
                    AcceptInvitation_Click_Cancel();
                }

            }
        }

    }

    // Показываем панель с приглошения мы приняли
    public void AcceptInvitation_Click_Play()
    {
        // Needs mIncomingInvitation to be set by OnInvitationReceived or Get_All_Invitations
        // first; if it is null, reading its InvitationId throws a NullReferenceException.
        if (GlobalVariables.Invitation)
        {
            PlayGamesPlatform.Instance.RealTime.AcceptInvitation(mIncomingInvitation.InvitationId, this);
        }
    }

    // Отмена приглашения входящего, показываем панель Отмены 
    public void AcceptInvitation_Click_Cancel()
    {
        // Declines the stored invitation if there is one. The field keeps the declined invitation
        // afterwards.
        if (GlobalVariables.Invitation)
        {

            Debug.Log("<<<<<<<<<<<<    ОТМЕНИЛ ЗАПРОС ПРИГЛАШЕНИЯ!!! 00000 >>>>>>>>>>>>>");

            if (mIncomingInvitation != null)
            {
                Debug.Log("<<<<<<<<<<<<    ОТМЕНИЛ ЗАПРОС ПРИГЛАШЕНИЯ!!! >>>>>>>>>>>>>");
                PlayGamesPlatform.Instance.RealTime.DeclineInvitation(mIncomingInvitation.InvitationId);
            }
        }

    }

    /// <summary>
    /// Called by the platform as room setup advances. Each call closes the settings and invitation
    /// panels and shows the connect panel with its progress view. Any exception from these UI calls
    /// is caught and only logged.
    /// </summary>
    public void OnRoomSetupProgress(float percent)
    {


        try
        {
            Debug.Log("We are " + percent + "% done with setup");


            //Скрываем панель настроек
            Main_UI_Button_Controller.Instance.Hide_Settings_panel();
            //Отменяем все панельки с приглошениями
            Canvas_Invitation_Controller.Instance.Click_Button_Close(true);
            Canvas_Invitation_Controller.Instance.Click_Button_Close_Show_Inv(true);

            //Меняем панель ( Например->Open_Multiplaer_Panel("press_button_play"); )
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_settings_panel");
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_and_progres_wite");
        }
        catch (Exception)
        {

            Debug.Log("<<<<<<<<<<<<<< Ошибка статуса процента загрузки КОМНАТЫ  ( OnRoomSetupProgress ) >>>>>>>>>>>>>>>");

        }
    }




    // Обратный вызов, вызываемый, когда уровень готовит конфигурацию комнаты
    // Тоесть мы уже в комнате 
    public void OnRoomConnected(bool success)
    {


        // On success the game scene loads only when Status_Scene.status_order_invitation is set;
        // otherwise nothing changes and status_Multiplayer stays false, so the hand and arrow
        // messages are not sent. On failure the connect panel shows its failure text under either
        // of two flags, and the waiting badge is always hidden.
        if (success)
        {




            if (Status_Scene.Inst.status_order_invitation)
            {

                Debug.Log("<<<<<<<<<<<<<< Мы подключильсь к комнате !  ( OnRoomConnected ) >>>>>>>>>>>>>>>");
                SELNONO_ScenesLoader.Instance.Load_Scene("MainGame_2", false); // Грузим игровую сцену мяу =^..^=

                // Must be set before the game sends anything, since Send_Rot_Ruka and Fire_strela
                // check it.
                status_Multiplayer = true; //Игрока подключили ставим статус true

                // Starts the timing from the moment of connection, so lastUpdateTime has a value
                // before the first 'R' message arrives.
                lastUpdateTime = Time.time;

                Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
            }
        }
        else
        {
            if (Status_Scene.Inst.status_Close_mMatch)
            {
                Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
                Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
            }

            // If both flags are set, the same two panel calls simply run twice with the same
            // result.
            if (Status_Scene.Inst.status_create_inv_native_rezult)
            {
                Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
                Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
            }

            Debug.Log("<<<<<<<<<<<<<< Ошибка подключения к комнате !  ( OnRoomConnected ) >>>>>>>>>>>>>>>");
            Canvas_Invitation_Controller.Instance.Show_plashka_waiting(false);
        }
    }





    //Когда игрок вышел с иры 
    public void LeaveGame()
    {
        // Asks the platform to leave; the confirmation comes later through OnLeftRoom.
        PlayGamesPlatform.Instance.RealTime.LeaveRoom(); // Выйти из комнаты

    }






    //Подтверждение того что мы вышли из комнаты от гугла
    public void OnLeftRoom()
    {
        // Passes the platform's confirmation on to the game controller. Any exception from that
        // call is swallowed, so a missing game controller does not break the callback.
        Debug.Log("<<<<<<<<<<<<<< Подтверждение того что мы вышли из комнаты от гугла ( OnLeftRoom ) >>>>>>>>>>>>>>>");

        try //Обрабатываем ошибки
        {
            Game_Controller.Instance.LeftRoomConfirmed();
        }
        catch (Exception)
        {

        }

    }







    //Когда партнер нас покинул 

    public void OnParticipantLeft(Participant participant)
    {
        // Only the menu panels change here; the match state and status_Multiplayer are handled in
        // OnPeersDisconnected.
        if (Status_Scene.Inst.status_create_inv_native_rezult)
        {
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("hide_panel_wait");
            Main_UI_Button_Controller.Instance.Open_Multiplaer_Panel("open_connect_panel_hide_settings_panel_and_Text_Connec_failed");
        }
    }



    // когда несколько игроков присоединились к комнате
    public void OnPeersConnected(string[] participantIds)
    {
        // Only logs, once for each participant id.
        foreach (string participantID in participantIds)
        {
            Debug.Log("<<<<<<<<<<<<<< Несколько игроков присоединились к комнате  ( OnPeersConnected ) >>>>>>>>>>>>>>>");
        }
    }

    // когда несколько игроков покинули комнату
    public void OnPeersDisconnected(string[] participantIds)
    {
        // For each departing participant, multiplayer sending is turned off and the game
        // controller is told who left. An empty array changes nothing.
        foreach (string participantID in participantIds)
        {
            Debug.Log("<<<<<<<<<<<<<< Ктото покинул комнату  ( OnPeersDisconnected ) >>>>>>>>>>>>>>>");
            status_Multiplayer = false; //Отключили меня
            Game_Controller.Instance.Leave_Game_happened(participantID);
        }
    }



    // Список всех игроков
    public List<Participant> GetAllPlayers()
    {
        // Returns whatever the platform reports as connected in the current room.
        return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
    }




    // Мой профиль
    public string GetMyParticipantId()
    {
        // Used in the 'R' branch to ignore hand updates that carry this player's own id.
        return PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
    }




    #region MP Listener Methods


    /// <summary>
    /// Reads byte 0 as the version and byte 1 as the code. If data is null or shorter than two
    /// bytes, the exception is only logged and messageCode stays '\0', which matches no branch, so
    /// nothing else runs. Each branch then also needs the exact length for its code and version 3,
    /// except 'U', which needs a higher version.
    /// </summary>
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        char messageCode = '\0';
        try
        {
            messageVersion = data[0];
            messageCode = (char)data[1];
        }
        catch (Exception ex)
        {
            Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Start ) " + ex + " >>>>>>>>>>>>>>>");
        }

        // Fire message: four floats at offsets 2, 6, 10 and 14. Both sides use BitConverter, so
        // the floats are in the platform's native byte order.
        if (messageCode == 'O' && data.Length == _fire && messageVersion == _protocolVersion)
        {
            try
            {



                float _tmpx_angle_default = BitConverter.ToSingle(data, 2);
                float _tmpx_distance_default = BitConverter.ToSingle(data, 6);
                float _force_ForceX = BitConverter.ToSingle(data, 10);
                float _force_ForceY = BitConverter.ToSingle(data, 14);

                // A newly spawned enemy object takes priority; when none is stored, the receiver
                // singleton is used instead.
                if (Status_Scene.Inst.new_enemy_gameObj == null)
                {
                    Game_EnemyReceiver.Instance.SetLanchArrow(_tmpx_angle_default, _tmpx_distance_default, _force_ForceX, _force_ForceY);
                }
                else
                {
                    Status_Scene.Inst.new_enemy_gameObj.GetComponent<Game_EnemyReceiver>().SetLanchArrow(_tmpx_angle_default, _tmpx_distance_default, _force_ForceX, _force_ForceY);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Fire 'O' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
        else if (messageCode == 'R' && data.Length == _update_hand && messageVersion == _protocolVersion)
        {
            try
            {

                float angle = BitConverter.ToSingle(data, 2);
                float distance = BitConverter.ToSingle(data, 6);

                // The message is dropped if its sender id matches our own participant id.
                if (GetMyParticipantId() != senderId)
                {

                    if (Status_Scene.Inst.new_enemy_gameObj == null)
                    {
                        // Receiving a hand update counts as hearing from the opponent, so the time
                        // is refreshed in both branches.
                        lastUpdateTime = Time.time;
                        Game_EnemyReceiver.Instance.SetHands(angle, distance);
                    }
                    else
                    {
                        lastUpdateTime = Time.time;
                        Status_Scene.Inst.new_enemy_gameObj.GetComponent<Game_EnemyReceiver>().SetHands(angle, distance);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Rotate hand 'R' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
        else if (messageCode == 'D' && data.Length == _status_dead_enemy && messageVersion == _protocolVersion)
        {
            try
            {




                // A received 'D' means the sender reports this player as dead, so the death is
                // applied to the local player object: the new one if it exists, otherwise the
                // PlayerHP singleton.
                if (Status_Scene.Inst.new_player_gameObj == null)
                {
                    PlayerHP.Instance.Call_Dead_INET();
                }
                else
                {
                    Status_Scene.Inst.new_player_gameObj.GetComponent<PlayerHP>().Call_Dead_INET();
                }
            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Dead 'D' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
        else if (messageCode == 'I' && data.Length == _send_wait && messageVersion == _protocolVersion)
        {
            try
            {
                byte turn_order = data[2];

                // Only 0 and 1 are valid turn values; anything else is ignored. A mismatch with
                // our own turn number is only logged and changes no state.
                if (turn_order == 0 || turn_order == 1)
                {
                    if (turn_order != Game_Controller.Instance.A_my_number_order_goog_mas)
                    {
                        Debug.Log(" --- 1 ----  Получил сообщение от опонента мое-" + Game_Controller.Instance.A_my_number_order_goog_mas + "Опонента -" + turn_order);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Wait 'I' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
        else if (messageCode == 'C' && data.Length == _status_dead_enemy && messageVersion == _protocolVersion)
        {
            try
            {

                if (Status_Scene.Inst.new_enemy_gameObj == null)
                {
                    // Each 'C' message takes a fixed 4 HP from the enemy; for example, three
                    // received 'C' messages take 12 in total.
                    EnemyHP.Instance.TakeDamage(4); //Снимаем с противинка хп
                }
                else
                {
                    Status_Scene.Inst.new_enemy_gameObj.GetComponent<EnemyHP>().TakeDamage(4);
                }
            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( If Arrow in head 'C' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
        else if (messageCode == 'U' && data.Length == _status_update_for_future && messageVersion > _protocolVersion)
        {
            try
            {
                Game_UI_Button_Controller.Instance.Open_Massage_Panel(false);     //Панель обновите приложение

            }
            catch (Exception ex)
            {
                Debug.Log("<<<<<<<<<<<<<< ОШИБКА РАСПАКОВКИ  ( Update for future 'U' ) " + ex + " >>>>>>>>>>>>>>>");
            }
        }
    }

    #endregion


    #region Send Messege






    // Сообщения о действиях в игре которые будут отоброжатся на экране игрока)


    // Поворот руки и запуск стрелы
    public void Send_Rot_Ruka(float angle_default, float distance_default)
    {
        //Создаем динамический массив
        if (status_Multiplayer)
        {
            // Sent unreliably (false), because hand angle updates are frequent and a lost one can
            // be replaced by the next. Example: angle 30.5 and distance 2.0 become bytes [3, 'R',
            // 4 bytes, 4 bytes], 10 in total, matching _update_hand on the receiver.
            List<byte> _messege_rot_Ruka = new List<byte>(_update_hand);

            _messege_rot_Ruka.Add(_protocolVersion);   // Добавляем версию сообщения
            _messege_rot_Ruka.Add((byte)'R');   // Код сообшения (Rotate_Ruka)
            _messege_rot_Ruka.AddRange(BitConverter.GetBytes(angle_default));       // Угол стрелы перед запуском
            _messege_rot_Ruka.AddRange(BitConverter.GetBytes(distance_default));    // Расстояние угла стрелы перед запуском

            byte[] toSend = _messege_rot_Ruka.ToArray();


            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, toSend);
        }
    }



    // Стреляем из лука
    public void Fire_strela(float angle, float distance, float force_x, float force_y)
    {
        //Создаем динамический массив
        if (status_Multiplayer)
        {
            // Sent reliably, because a lost shot would leave the two screens out of step. The 18
            // bytes must keep the order angle, distance, force x, force y to match the offsets
            // read in the 'O' branch.
            List<byte> _messege_fire_strela = new List<byte>(_fire);

            _messege_fire_strela.Add(_protocolVersion);   // Добавляем версию сообщения
            _messege_fire_strela.Add((byte)'O');   // Код сообшения (Fire_strela)
            _messege_fire_strela.AddRange(BitConverter.GetBytes(angle));       // Угол перед запуском стрелы (который float)
            _messege_fire_strela.AddRange(BitConverter.GetBytes(distance));    // distance  расстояние перед запуском стрелы

            _messege_fire_strela.AddRange(BitConverter.GetBytes(force_x));    // Сила по x стрелы
            _messege_fire_strela.AddRange(BitConverter.GetBytes(force_y));    // Сила по y стрелы


            byte[] toSend = _messege_fire_strela.ToArray();


            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, toSend);
        }

    }


    // Сообщение о смерти
    public void Send_Dead_Enemy_inet()
    {
        // Not gated by status_Multiplayer, so it calls the platform even outside a connected room.
        // The receiver applies it to its own local player.
        List<byte> _update_HP_net = new List<byte>(_status_dead_enemy);

        _update_HP_net.Add(_protocolVersion);   // Добавляем версию сообщения
        _update_HP_net.Add((byte)'D');   // Код сообшения смерти (Dead_Enemy_inet)



        byte[] toSend = _update_HP_net.ToArray();


        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, toSend);
    }


    // Игроки  говорят что они приняли сообщение 
    public void Multi_Send_Massage_Over_Wait(byte val)
    {
        // val should be 0 or 1; the receiver ignores any other value.
        List<byte> _overWait = new List<byte>(_send_wait);

        _overWait.Add(_protocolVersion);   // Добавляем версию сообщения
        _overWait.Add((byte)'I');   // Код сообшения
        _overWait.Add(val);   // У кого ходим



        byte[] toSend = _overWait.ToArray();


        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, toSend);
    }


    // Сообщение о попадании стрелы в голову (C)
    public void M_Send_Confirmation_Dead()
    {
        // Two-byte 'C' message; each one received removes 4 HP from the enemy on the other side.
        List<byte> _update_AR_Confirmation_Dead_ = new List<byte>(_status_dead_enemy);

        _update_AR_Confirmation_Dead_.Add(_protocolVersion);   // Добавляем версию сообщения
        _update_AR_Confirmation_Dead_.Add((byte)'C');   // Код сообшения



        byte[] toSend = _update_AR_Confirmation_Dead_.ToArray();


        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, toSend);
    }

    /// <summary>
    /// Sends a 'U' with this build's version; only a peer on an older protocol version will react
    /// to it.
    /// </summary>
    public void UPDATE_FOR_FUTURE()
    {
        //Создаем динамический массив
        List<byte> _messege_update_for_future = new List<byte>(_status_update_for_future);

        _messege_update_for_future.Add(_protocolVersion);   // Добавляем версию сообщения
        _messege_update_for_future.Add((byte)'U');         // Код сообшения



        byte[] toSend = _messege_update_for_future.ToArray();


        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, toSend);
    }

    #endregion

    //---------------------------------- ПРИНЯТЬ ВСЕ ПРИГЛАШЕНИЯ ----------------------------

    // Логика в игре
    private uint minimumOpponents = 1;   //Число мин и виксимальных противников уменьшать и увеличивать на 1.Если на 2 то хз
    /// <summary>
    /// Minimum and maximum are both 1, so every room made through these calls has exactly one
    /// opponent.
    /// </summary>
    private uint maximumOpponents = 1;   //Словом пока хз
    /// <summary>
    /// Passed to the platform with each matchmaking call. Rooms are made only from requests with
    /// the same variation, so changing it separates this build from players who send a different
    /// value.
    /// </summary>
    private uint gameVariation = 1;   // Вариации игры, способствуют разнообразию
    /// <summary>
    /// The invitation the prompt panels refer to. Set by OnInvitationReceived, or by
    /// Get_All_Invitations when it is empty, and read by the accept and cancel handlers.
    /// </summary>
    private Invitation mIncomingInvitation; // Приглашения
    private Invitation mFirstInvite;       // (кто пригласил)
    /// <summary>
    /// Cleared the first time the fetch runs and never set back to true in this class, so
    /// invitations are fetched at most once for this controller.
    /// </summary>
    private bool stat_call_Get_All_Invitations = true;       // Перервый ли, двоищиц


    //---------------------------------- ПРИНЯТЬ ВСЕ ПРИГЛАШЕНИЯ ----------------------------
    public void Get_All_Invitations()
    {
        // Asynchronously lists pending invitations once after sign-in. It stores the first one in
        // mIncomingInvitation only if nothing is stored yet. With one invitation, outside
        // MainGame_2, the single-invite prompt appears after half a second; with several, a panel
        // shows their number instead.
        Debug.Log("----- Status GlobalVariables.Invitation ->" + GlobalVariables.Invitation + " Status stat_call_Get_All_Invitations ->" + stat_call_Get_All_Invitations);

        if (GlobalVariables.Invitation && stat_call_Get_All_Invitations)
        {



            Debug.Log(" --------- ОТРАБОТАЛА ПРИГЛАШАЛКА ---------<<<<<<<<");

            // Cleared before the asynchronous request, so a second sign-in path that completes
            // while it is pending does not start another one.
            stat_call_Get_All_Invitations = false;

            int count = 0;


            PlayGamesPlatform.Instance.RealTime.GetAllInvitations((Invitation[] invites) =>

            {
                Debug.Log("Got " + invites.Length + " invites" + ""); // Отправляется в дебаг
                count = invites.Length;
                string str = string.Empty;

                foreach (Invitation inv in invites)
                {
                    str += " " + inv.InvitationId + " (" + inv.InvitationType + ") from " +
                        inv.Inviter + "\n";



                    // With an empty field, the first invitation is stored and the loop stops. With
                    // a field already set, the loop runs through every invitation and stores none.
                    if (mIncomingInvitation == null)
                    {

                        Debug.Log("<<<<<<<<<<<<<<  ЗАПИСАЛИ ПРИГЛАШЕНИЕ   ( Get_All_Invitations) >>>>>>>>>>>>>>>");
                        mIncomingInvitation = inv;
                        break;
                    }
                }



                if (count != 0)
                {

                    // With exactly one invitation the prompt names the inviter. The name is read
                    // from mIncomingInvitation, which is the fetched invitation only if the field
                    // was empty before.
                    if (count == 1)
                    {
                        Debug.Log("<<<<<<<<<<<<<< Есть приглашения приняли при старте   ( Get_All_Invitations) >>>>>>>>>>>>>>>");

                        if (SceneManager.GetActiveScene().name != "MainGame_2")
                        {

                            if (mIncomingInvitation != null)
                            {

                                // Extract the invitation details...
                                string who = (mIncomingInvitation.Inviter != null &&
                                    mIncomingInvitation.Inviter.DisplayName != null) ?
                                    mIncomingInvitation.Inviter.DisplayName : "Someone";


                                Texture2D somePicture = (mIncomingInvitation.Inviter != null && mIncomingInvitation.Inviter.Player != null) ?
                                    mIncomingInvitation.Inviter.Player.image : null;

                                // Half a second later the prompt is shown, and only if the
                                // invitation canvas reports its panels as running at that moment.
                                DOVirtual.DelayedCall(0.5f, () =>
                                {
                                    if (Canvas_Invitation_Controller.Instance._status_run_panels)
                                    {
                                        Canvas_Invitation_Controller.Instance.Show_Canvas_invitation(true, who);
                                    }


                                });
                            }
                        }

                    }
                    else if (count > 1)
                    {
                        // Example: three pending invitations give Show_More_invitation(true, 3),
                        // while mIncomingInvitation holds the first one if the field was empty.
                        if (SceneManager.GetActiveScene().name != "MainGame_2")
                        {
                            if (Canvas_Invitation_Controller.Instance._status_run_panels)
                            {
                                Canvas_Invitation_Controller.Instance.Show_More_invitation(true, count);
                            }
                        }
                    }
                }
            }
            );


        }
    }
}
