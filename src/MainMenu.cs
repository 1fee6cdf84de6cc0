/*
 * Draws an immediate-mode menu whose screens are selected by bool flags, and each button clears
 * the other flags before setting the next one. Solo loads the Game scene directly. Host starts a
 * server, and Client connects to a typed address; on success both end on the same lobby screen.
 * The host counts connections in currentPlayers and streams that count to clients, and its Start
 * button loads Game on every peer through an RPC.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	/// <summary>
	/// Both hosting and connecting use this port, so the host and its clients must share the value.
	/// </summary>
	public int port = 25565;
	public int maxPlayers = 4;

	private int currentPlayers = 1;
	private bool mainMenu = true;
	private string IPToConnect;

	private bool MultiplayerMenu;
	private bool MultiplayerServerMenu;
	private bool MultiplayerClientMenu;
	private bool CreditMenu;


	void Start() 
	{

		MultiplayerMenu=false;
		MultiplayerClientMenu=false;
		MultiplayerServerMenu = false;
		CreditMenu = false;
		mainMenu = true;
		// The loopback address lets a client on the same machine as the host connect without
		// typing an address.
		IPToConnect="127.0.0.1";
		Screen.showCursor = true;
		Screen.lockCursor = false;

	}

	void Update () 
	{

	}
	
	void OnGUI () 
	{	
			
		// This runs on every GUI pass, so the text shows only while the lobby flag is set. It
		// needs a scene object with this exact name that carries a GUIText.
		GameObject.Find ("GUI Text").GetComponent<GUIText> ().enabled = MultiplayerServerMenu;


		if (mainMenu) 
		{


			// Buttons are 200 by 25 pixels and are centred horizontally by the width/2 - 100
			// offset. They step down by 30 pixels from the screen centre.
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2, 200, 25), new GUIContent ("Solo"))) 
			{

				Application.LoadLevel ("Game");			
			}

			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+30, 200, 25), new GUIContent ("Multiplayer"))) 
			{

				MultiplayerClientMenu = false;
				MultiplayerServerMenu = false;
				mainMenu = false;
				MultiplayerMenu = true;
			}
			
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+60, 200, 25), new GUIContent ("About"))) 
			{

				mainMenu = false;
				CreditMenu = true;
			}
			
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+120, 200, 25), new GUIContent ("Quit"))) 
			{
				
				Application.Quit ();
			}


		}



		if(CreditMenu)
		{
			GUI.Label (new Rect(Screen.width/2-100,Screen.height/2-100,200,200),"Game created by Jordan Vale (Sample Studio) " + "\n \n Thanks to Sound-Sampler for sound effects and modelcrafter for the 3D builds models \n" + " \n Toggle flashlight : F" + " \n Pick Pages/Battery : Left Click" + " \n Sprint : Left Shift");

			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+120, 200, 25), new GUIContent ("Back"))) 
			{
				MultiplayerMenu = false;
				MultiplayerServerMenu = false;
				MultiplayerClientMenu=false;
				CreditMenu = false;
				mainMenu = true;
			}
		
		}



		if (MultiplayerMenu) 
		{
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2, 200, 25), new GUIContent ("Host"))) 
			{
				MultiplayerMenu = false;
				MultiplayerClientMenu = false;
				mainMenu = false;
				MultiplayerServerMenu = true;

				// The host itself counts as 1, so the server starts only while no one else is
				// counted.
				if(currentPlayers == 1)
				{
					Network.InitializeServer(maxPlayers,port,false);
				}

			}
			
			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+30, 200, 25), new GUIContent ("Client"))) 
			{

				mainMenu = false;
				MultiplayerMenu = false;
				MultiplayerServerMenu = false;
				MultiplayerClientMenu = true;

			}

			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+60, 200, 25), new GUIContent ("Back"))) 
			{
				MultiplayerMenu = false;
				MultiplayerServerMenu = false;
				MultiplayerClientMenu = false;
				mainMenu = true;
			}

		}




		if (MultiplayerServerMenu) 
		{
		
			GameObject.Find ("GUI Text").GetComponent<GUIText>().text = "Players : "+currentPlayers+ "\n(4 recommended)";

		
			// Only the hosting peer sees Start, so only the host can launch the match.
			if(Network.peerType == NetworkPeerType.Server)
			{
				if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+30, 200, 25), new GUIContent ("Start"))) 
				{

					// RPCMode.All also runs LaunchGame locally, so the host and every client load
					// Game. This call needs a NetworkView on this object.
					networkView.RPC("LaunchGame",RPCMode.All);
				}	
			}



			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+60, 200, 25), new GUIContent ("Back"))) 
			{
				Network.Disconnect();
				currentPlayers=1;
				MultiplayerServerMenu = false;
				MultiplayerClientMenu = false;
				mainMenu = false;
				MultiplayerMenu = true;
			}

		}

		if (MultiplayerClientMenu) 
		{

			IPToConnect = GUI.TextArea (new Rect (Screen.width/2 - 100, Screen.height/2, 200, 25),IPToConnect,16);

			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+30, 200, 25), new GUIContent ("Connect"))) 
			{
				Network.Connect(IPToConnect,port);
			}

			if (GUI.Button (new Rect (Screen.width/2 - 100, Screen.height/2+60, 200, 25), new GUIContent ("Back"))) 
			{
				MultiplayerServerMenu = false;
				MultiplayerClientMenu = false;
				mainMenu = false;
				MultiplayerMenu = true;
			}
		}

			
		


		
	}

	[RPC]
	public void LaunchGame()
	{
		Application.LoadLevel("Game");
	}



	void OnFailedToConnect()
	{
		Debug.Log ("Connexion impossible à " + IPToConnect );
		
	}
	
	/// <summary>
	/// A successful client switches to the lobby screen, where the player count shown comes from
	/// the host's stream.
	/// </summary>
	void OnConnectedToServer()
	{
		Debug.Log ("Connexion à "+IPToConnect+" réussie !");
		
		MultiplayerMenu = false;
		MultiplayerClientMenu = false;
		mainMenu = false;
		MultiplayerServerMenu = true;
		
	}
	
	void OnServerInitialized()
	{
		Debug.Log ("Serveur créée");
		
	}
	
	void OnPlayerConnected(NetworkPlayer player)
	{

		Debug.Log ("Le joueur avec l'ip : "+player.ipAddress+" s'est connecté !");
		// The host updates this count here, and clients receive it through OnSerializeNetworkView.
		currentPlayers++;
	}

	void OnPlayerDisconnected(NetworkPlayer player)
	{
		
		Debug.Log ("Le joueur avec l'ip : "+player.ipAddress+" s'est déconnecté !");
		currentPlayers--;
	}

	/// <summary>
	/// Unity calls this only while a NetworkView observes this component. The server writes its
	/// count, and non-server peers overwrite theirs with the value they read, so the host's number
	/// wins.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{		
		if (stream.isWriting) 
		{
			if(Network.peerType == NetworkPeerType.Server)
			{
				stream.Serialize(ref currentPlayers);
			}
		}
		else 
		{
			if(Network.peerType != NetworkPeerType.Server )
			{
				int nb=0;
				stream.Serialize(ref nb);
				currentPlayers = nb;
			}
		}


		
	}

	/// <summary>
	/// Overwrites the local count with a value passed in by a remote call.
	/// </summary>
	[RPC]
	private void UpdateNbPlayers(int nbPlayers)
	{
		currentPlayers = nbPlayers;
	}








}
