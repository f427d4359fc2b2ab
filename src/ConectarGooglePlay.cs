/*
 * Signs the player in to Google Play Games and accepts real-time multiplayer invitations that the
 * platform marks for auto-accept. Start builds a single authentication callback, configures and
 * activates the platform, and tries a silent sign-in only while the static mAuthOnStart is true;
 * the callback clears that flag, and the cleared value carries over across scene loads. A
 * successful sign-in stores the player id and sets mSigningIn, so a later Authorize call loads the
 * "Juego" scene instead of authenticating again, and signing out clears the flag. Status text goes
 * to DatosAccionesMultijugador.MensajeNuevoRecibido.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

public class ConectarGooglePlay : MonoBehaviour, RealTimeMultiplayerListener{

    /// <summary>
    /// Built once in Start and reused by every Authenticate call, so Start must run before
    /// Authorize.
    /// </summary>
    private System.Action<bool> mAuthCallback;

    public static bool mAuthOnStart = true;
    private bool mSigningIn = false;

    /// <summary>
    /// Filled from the signed-in local user on success; being static, other scripts can read it
    /// without a reference.
    /// </summary>
    public static string id;

    // Update is called once per frame
    void Update () {
	
	}

    void  Start (){
        // recibe la respuesta del autorize de google play games 
        mAuthCallback = (bool success) => {
            // resume flow
            Debug.Log("In Auth callback, success = " + success);
            mSigningIn = false;
            if (success)
            {
                id = ((PlayGamesLocalUser)Social.localUser).id.ToString();
                mSigningIn = true;

            }
            else
            {
                DatosAccionesMultijugador.MensajeNuevoRecibido("no se ha podido conectar");
                Debug.Log("Auth failed!!");

            }
            mAuthOnStart = false;
        };

        PlayGamesClientConfiguration clientConfiguration = new PlayGamesClientConfiguration.Builder()
            .WithInvitationDelegate(OnInvitationReceived)
            .EnableSavedGames()
            .Build();

        PlayGamesPlatform.InitializeInstance(clientConfiguration);
        PlayGamesPlatform.Activate();

        PlayGamesPlatform.DebugLogEnabled = true;
        if (mAuthOnStart) {
            Authorize(true);
		}
    }	

    public void OnPlayClicked()
    {
        Authorize(false);
    }

    /// <summary>
    /// With silent set to true, sign-in is attempted without showing the sign-in UI; OnPlayClicked
    /// passes false to get the interactive flow.
    /// </summary>
    public void Authorize(bool  silent) {
        if (mSigningIn == false)
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido(mSigningIn.ToString());
            Debug.Log("Starting sign-in...");
            PlayGamesPlatform.Instance.Authenticate(mAuthCallback, silent);
        }
        else
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido(mSigningIn.ToString());
            Debug.Log("Already started signing in");
            ChangeScene.LoadScene("Juego");
        }
    }

    public void OnInvitationReceived (Invitation invitation, bool shouldAutoAccept) {
        if (shouldAutoAccept)
        {
            // Joins the room with this object as the listener, and its room callbacks below do
            // nothing.
            PlayGamesPlatform.Instance.RealTime.AcceptInvitation (invitation.InvitationId, this);
        }
        else
        {
        }
    }

    public void OnLeftRoom() {}
    public void OnParticipantLeft (Participant participant) {}
    public void OnPeersConnected (string[] peers) {}
    public void OnPeersDisconnected (string[] peers) {}
    public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data) {}
    public void OnRoomSetupProgress (float percent) {}
    public void OnRoomConnected (bool success) {}

    public void OnSignoutClicked()
    {
        Debug.Log("entra");
        if (GameManager.Instance != null){
            DatosAccionesMultijugador.MensajeNuevoRecibido("entra en desclicar Game Manager");

            // Leaves any multiplayer room before signing out.
            GameManager.Instance.LeaveRoom();
            
        }
        Debug.Log("Signing out...");

        if (PlayGamesPlatform.Instance != null) {
            
            DatosAccionesMultijugador.MensajeNuevoRecibido("entra en desclicar google play");
            PlayGamesPlatform.Instance.SignOut();
            mSigningIn = false;
        } else {
            DatosAccionesMultijugador.MensajeNuevoRecibido("PG Instance is null!");
            Debug.Log("PG Instance is null!");
        }
    }

}
