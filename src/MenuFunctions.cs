/*
 * Drives the main menu and the options screen. Start fills a scroll grid with one button per
 * Screen.resolutions entry, and Update disables whichever button matches the current screen size.
 * Hosting and joining use Unity's legacy Network. The host counts players through its connect and
 * disconnect callbacks, and OnSerializeNetworkView streams that count to clients. LaunchGame runs
 * GameInitialization on every peer to play the closing tweens, and GameLaunch then loads scene 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Net;

public class MenuFunctions : MonoBehaviour {

	public GameObject prefabResolution;

	private List<GameObject> ResolutionsButtons;

	private GameObject CurrentResolutionButton;
	
	public int port = 25565;
	public int maxPlayers = 4;
	private int currentPlayers = 1;
	private string IPAdress;

	private TweenScale clientMenuScale;
	private TweenScale ClientWaitingMenu;

	public UILabel[] playerConnectedLabel;

	// Use this for initialization
	void Start () {
		// The client menus are looked up only in scene 0, so clientMenuScale and ClientWaitingMenu
		// stay null in other scenes.
		if(Application.loadedLevel == 0){
			Screen.lockCursor = false;
			Screen.showCursor = true;
			
			clientMenuScale = GameObject.Find("ClientMenu").GetComponent<TweenScale>();

			ClientWaitingMenu = GameObject.Find("ClientWaitingMenu").GetComponent<TweenScale>();

		}
		PopulateResolutions();
		SetFullscreenBoolValue();

		// This runs after PopulateResolutions, so the new buttons are included if the prefab
		// carries the "ButtonResolution" tag. FindGameObjectsWithTag returns only active objects.
		ResolutionsButtons = GameObject.FindGameObjectsWithTag("ButtonResolution").ToList();

		GameObject.Find("ResolutionPanel").transform.Find("Scroll View").GetComponent<UIScrollView>().UpdateScrollbars(true);

	}

	// Update is called once per frame
	void Update () {
		foreach(GameObject go in ResolutionsButtons){
			// Button labels use the "widthxheight" form, so at 1920 by 1080 only the "1920x1080"
			// button is disabled and the current size can't be picked again.
			if (go.transform.Find("Label").GetComponent<UILabel>().text == Screen.width + "x" + Screen.height){
				go.GetComponent<UIButton>().isEnabled = false;
			} else {
				go.GetComponent<UIButton>().isEnabled = true;
			}
		}

		GameObject.Find("ResolutionPanel").transform.Find("Scroll View").GetComponent<UIScrollView>().UpdateScrollbars(true);

		if(Application.loadedLevel == 0){
			foreach(UILabel label in playerConnectedLabel){
				// The count is the host's, e.g. two clients show "Players : 3/4" on every peer.
				label.text = "Players : " + currentPlayers + "/" + maxPlayers;
			}
		}
	}

	public void SetFullscreenBoolValue(){
		GameObject.Find("FullscreenCheck").GetComponent<UIToggle> ().startsActive = Screen.fullScreen;
		GameObject.Find("FullscreenCheck").GetComponent<UIToggle> ().value = Screen.fullScreen;
	}

	public void ResetErrorPosition(){
		GameObject.Find("ErrorMessage").GetComponent<UILabel>().transform.localPosition = new Vector3(0, -384.5f, 0);
		GameObject.Find("ErrorMessage").GetComponent<UILabel>().alpha = 1;
	}

	public void InitializeServer(){
		// The last argument turns NAT punch-through off.
		Network.InitializeServer(maxPlayers, port, false);
	}

	public void DisconnectPlayer(){
		Network.Disconnect();
	}

	public void DestroyServer(){
		// Close connections
		for(int i = 0; i <= Network.connections.Length-1; i++){
			Network.CloseConnection(Network.connections[i], true);
		}
		
		// Notify the user and shut down the server
		Debug.Log("Server has been closed. Kicking all players...");
		Network.Disconnect();
	}

	private void PopulateResolutions(){
		foreach(Resolution rs in Screen.resolutions){

			// The button is a copy of the prefab, so each gets its own label and a single click delegate.
			GameObject template = NGUITools.AddChild(GameObject.Find("ResolutionPanel").transform.Find("Scroll View").transform.Find("Grid").gameObject, prefabResolution);
			// This label is the only place the size is stored. SetResolution splits it on 'x', so
			// "1280x720" becomes 1280 and 720.
			template.transform.Find("Label").GetComponent<UILabel>().text = rs.width + "x" + rs.height;
			template.GetComponent<UIButton>().onClick.Add(new EventDelegate(SetResolution));
			
			// The grid is laid out again after each child is added so every new button takes its
			// slot.
			GameObject.Find("ResolutionPanel").transform.Find("Scroll View").transform.Find("Grid").GetComponent<UIGrid>().Reposition();
		}
	}

	public void EnabledDisableListResolution(GameObject component){
		// The panel scales open while the popup list is open and plays back to closed otherwise.
		if(component.GetComponent<UIPopupList>().isOpen){
			GameObject.Find("ResolutionPanel").GetComponent<TweenScale>().PlayForward();
		} else {
			GameObject.Find("ResolutionPanel").GetComponent<TweenScale>().PlayReverse();
		}
	}

	public void SetResolution(){
		// UIButton.current is the button that raised the click, so this one handler serves every
		// resolution button. The fullscreen flag comes from the toggle's current value.
		string[] Resolution = UIButton.current.transform.Find("Label").GetComponent<UILabel>().text.Split('x');
		Debug.Log("w:" + int.Parse(Resolution[0]) + "h:" + int.Parse(Resolution[1]));

		Screen.SetResolution(int.Parse(Resolution[0]), int.Parse(Resolution[1]), GameObject.Find("FullscreenCheck").GetComponent<UIToggle>().value);
	}

	//Fonction exécutée à chaque fois que la case Fullscreen est cochée ou décochée.
	public void SetResolutionFullscreen(bool fullscreen){
		// Only the fullscreen flag changes; the current width and height are kept.
		Screen.SetResolution(Screen.width, Screen.height, fullscreen);
	}

	public void ConnectToServer(string IPAdress){
		// The text from the field is assigned to the parameter, not to the field of the same name.
		IPAdress = GameObject.Find("IPAdressField").transform.Find("Label").GetComponent<UILabel>().text;

		IPAddress ip;
		
		// TryParse accepts only literal IPv4 or IPv6 addresses, so a host name gets the error
		// message instead.
		if(IPAddress.TryParse(IPAdress, out ip)){

			GameObject.Find("logo").GetComponent<TweenScale>().PlayForward();
			clientMenuScale.PlayForward();
			GameObject.Find("ConnexionLabel").GetComponents<TweenScale>()[0].PlayForward();
			GameObject.Find("IPAdressField").GetComponent<UIInput>().enabled = false;

			// The outcome arrives later in OnConnectedToServer or OnFailedToConnect. Both reverse
			// the tweens started here and re-enable the address field.
			Network.Connect(IPAdress, port);
		} else {
			Functions.ShowErrorMessage("Type a correct IP !", 3, 1);
		}
	}

	void OnConnectedToServer()
	{
		Debug.Log("Connected ! ");
		Functions.ShowErrorMessage("Successfully connected !", 2, 1);

		GameObject.Find("ConnexionLabel").GetComponents<TweenScale>()[0].PlayReverse();
		GameObject.Find("logo").GetComponent<TweenScale>().PlayReverse();

		ClientWaitingMenu.PlayReverse();

		GameObject.Find("IPAdressField").GetComponent<UIInput>().enabled = true;
	}

	void OnFailedToConnect(NetworkConnectionError error){

		Debug.Log("Could not connect to server: " + error);

		Functions.ShowErrorMessage("The connection couldn't be established.", 5, 1);

		GameObject.Find("ConnexionLabel").GetComponents<TweenScale>()[0].PlayReverse();
		GameObject.Find("logo").GetComponent<TweenScale>().PlayReverse();
		clientMenuScale.PlayReverse();

		GameObject.Find("IPAdressField").GetComponent<UIInput>().enabled = true;
	}

	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		// The error label and the lobby menus only exist in scene 0, as in Start.
		if(Application.loadedLevel != 0) return;
		Functions.ShowErrorMessage("You have been disconnected", 3, 1);
		
		ClientWaitingMenu.PlayForward();
		GameObject.Find("MultiplayerHost").GetComponent<TweenScale>().PlayForward();
		GameObject.Find("Multiplayer").GetComponent<TweenScale>().PlayReverse();
	}

	public void LaunchGame(){

		// RPCMode.All also runs the method on the caller. Offline there is no connection to send
		// an RPC over, so the method is called directly.
		if(Network.peerType != NetworkPeerType.Disconnected){
			networkView.RPC ("GameInitialization", RPCMode.All);
		} else {
			GameInitialization();
		}
	}

	[RPC]
	public void GameInitialization(){

		// Offline, the main menu slides away. Online, the back and launch buttons are locked so no
		// peer leaves or launches twice during the fade.
		if(Network.peerType == NetworkPeerType.Disconnected)
		{
			GameObject Panel = GameObject.Find("MainMenu").gameObject;
			Panel.GetComponent<TweenPosition>().PlayForward();
			Panel.GetComponent<TweenScale>().PlayForward();
			
			GameObject.Find("Blackscreen").GetComponent<TweenAlpha>().PlayForward();
			
			GameObject.Find("Main Camera").GetComponent<TweenVolume>().PlayForward();
		}else{
			GameObject.Find("MultiplayerHost").transform.Find("LabelBack").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("MultiplayerHost").transform.Find("LabelLaunch").GetComponent<UIButton>().isEnabled = false;

			GameObject.Find("ClientWaitingMenu").transform.Find("LabelBack").GetComponent<UIButton>().isEnabled = false;

			GameObject.Find("Blackscreen").GetComponent<TweenAlpha>().PlayForward();
			
			GameObject.Find("Main Camera").GetComponent<TweenVolume>().PlayForward();
		}

		GameObject.Find("logo").GetComponent<TweenScale>().PlayForward();
	}

	public void GameLaunch(){
		Application.LoadLevel(1);
	}	

	public void QuitGame(){
		Application.Quit ();
	}

	void OnServerInitialized()
	{
		Debug.Log("Serveur créée");
		// The host counts itself. Each connection adds one and each disconnection removes one, so
		// two clients give 3.
		currentPlayers = 1;
	}

	void OnPlayerConnected(NetworkPlayer player) {
		Debug.Log("Le joueur avec l'ip : " + player.ipAddress + " s'est connecté !");
		
		currentPlayers += 1;
	}

	void OnPlayerDisconnected(NetworkPlayer player) {
		Debug.Log("Le joueur avec l'ip : " + player.ipAddress + " s'est déconnecté !");
		currentPlayers -= 1;
	}

	/// <summary>
	/// Only the server writes the count. Clients read it into a local variable and copy it over, so
	/// every peer shows the host's number.
	/// </summary>
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		
		//This is being sent
		if(stream.isWriting){
			
			if(Network.peerType == NetworkPeerType.Server){
				stream.Serialize(ref currentPlayers);
			}
			
		} else {
			if(Network.peerType != NetworkPeerType.Server){
				int newPlayerCount = 0;

				stream.Serialize(ref newPlayerCount);

				currentPlayers = newPlayerCount;
			}
		}
	}
}
