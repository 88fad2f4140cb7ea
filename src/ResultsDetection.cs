/*
 * Shows an end-of-game results panel that lists hazards room by room, marking each one with the
 * right or wrong texture according to a public boolean flag. Other code sets the flags and then
 * gameOver. While gameOver is true, OnGUI draws a backdrop box, a title field and six GUI windows,
 * each filled by its own callback that draws label rows and icons. The first mouse-down event seen
 * while the panel is up clears gameOver, which hides the panel on later frames.
 */
using UnityEngine;

public class ResultsDetection : MonoBehaviour {
	public Texture right;
	public Texture wrong;
	/// <summary>
	/// Drawing happens only while this is true. It has to be set from outside to show the panel,
	/// and a click handled in OnGUI sets it back to false.
	/// </summary>
	public bool gameOver=false;
	/// <summary>
	/// Each OK flag picks the icon for exactly one row in the window callbacks below: true draws
	/// the right texture, and false (the default) draws the wrong one.
	/// </summary>
	public bool entreeChaussureOK=false;
	public bool entreeEscalierOK=false;
	public bool entreeChatOK=false;
	public bool entreeAffaireChatOK=false;
	public bool entreePrisesOK=false;
	public bool cuisinePrisesOK=false;
	public bool cuisineGaziniereOK=false;
	public bool cuisineVoletOK=false;
	public bool salonAssisesOK=false;
	public bool salonTapisOK=false;
	public bool salonPrisesOK=false;
	public bool salonVoletsOK=false;
	public bool chambreFilsOK=false;
	public bool chambreTapisOK=false;
	public bool chambrePrisesOK=false;
	public bool chambreVoletsOK=false;
	public bool sdbFlaqueOK=false;
	public bool sdbRobinetOK=false;
	public bool sdbBaignoireOK=false;
	public bool sdbPrisesOK=false;
	public bool sdbVoletsOK=false;
	public bool wcCuvetteOK=false;

	public GUISkin skin;
	
	/// <summary>
	/// These rects are rebuilt from the screen size on every OnGUI pass, so any rect GUI.Window
	/// returns is overwritten on the next call.
	/// </summary>
	private Rect windowRectEntree ;		
	private Rect windowRectCuisine ;	
	private Rect windowRectSalon ;	
	private Rect windowRectChambre ;	
	private Rect windowRectSdB ;	
	private Rect windowRectWC ;		

	void OnGUI () {
		if(gameOver)
		{
			GUI.skin = skin;

			// Every window is 280 wide and starts 140 left of centre, which leaves a 10 px margin
			// inside the 300-wide box drawn below. Heights follow the row count: five rows at a 15
			// px step from y 20 need 105. On a 1024x768 screen the ENTREE window's top is at 384 -
			// 260 = 124.
			windowRectEntree = new Rect(Screen.width/2-140, Screen.height/2-260, 280, 105);
			windowRectCuisine = new Rect(Screen.width/2-140, Screen.height/2-150, 280, 80);
			windowRectSalon = new Rect(Screen.width/2-140, Screen.height/2-65, 280, 90);
			windowRectChambre = new Rect(Screen.width/2-140, Screen.height/2+30, 280, 90);
			windowRectSdB = new Rect(Screen.width/2-140, Screen.height/2+125, 280, 105);
			windowRectWC = new Rect(Screen.width/2-140, Screen.height/2+235, 280, 50);

			// The box runs from 290 above centre to 290 below it, enclosing every window, and the
			// title field covers its top 50 px.
			GUI.Box(new Rect(Screen.width/2-150, Screen.height/2-290, 300, 580), string.Empty);
			GUI.TextField (new Rect(Screen.width/2-150,Screen.height/2-285,300,50), "ELEMENTS DANGEREUX DETECTES");
			
			// windowRectEntree
			windowRectEntree = GUI.Window (0, windowRectEntree, DoMyWindowEntree, "ENTREE");
			
			// windowRectCuisine
			windowRectCuisine = GUI.Window (1, windowRectCuisine, DoMyWindowCuisine, "CUISINE");
			
			// windowRectSalon
			windowRectSalon = GUI.Window (2, windowRectSalon, DoMyWindowSalon, "SALON SEJOUR");
			
			// windowRectChambre
			windowRectChambre = GUI.Window (3, windowRectChambre, DoMyWindowChambre, "CHAMBRE");

			// windowRectSdB
			windowRectSdB = GUI.Window (4, windowRectSdB, DoMyWindowSdB, "SALLE DE BAIN");
			
			// windowRectWC
			windowRectWC = GUI.Window (5, windowRectWC, DoMyWindowWC, "TOILETTES");

			// This check runs after all six windows are queued. Any event other than a mouse-down
			// keeps the panel up, while the first mouse-down anywhere on screen clears gameOver,
			// so nothing is drawn from the next OnGUI call on.
			gameOver = !(Event.current.type == EventType.MouseDown);
		}
	}

	/// <summary>
	/// All callbacks share one row layout: the label sits at x 10, and a 30x30 icon sits at x 250
	/// so that it ends at the window's right edge (280). Each row is 15 px below the last.
	/// </summary>
	void DoMyWindowEntree(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Chaussures : ");
        if (entreeChaussureOK == true)
        {
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}

		GUI.TextArea(new Rect(10, 35, 200, 20), "Escalier : ");
        if (entreeEscalierOK==true)
        {
			GUI.Label(new Rect(250, 35, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 35, 30, 30), wrong);
		}

		GUI.TextArea(new Rect(10, 50, 200, 20), "Chat : ");
        if (entreeChatOK==true)
        {
			GUI.Label(new Rect(250, 50, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 50, 30, 30), wrong);
		}
		
		GUI.TextArea(new Rect(10, 65, 200, 20), "Affaires du chat : ");
        if (entreeAffaireChatOK==true)
        {
			GUI.Label(new Rect(250, 65, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 65, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 80, 200, 20), "Prises électriques : ");
        if (entreePrisesOK==true)
        {
			GUI.Label(new Rect(250, 80, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 80, 30, 30), wrong);
		}
	}
	
	/// <summary>
	/// On-screen row order follows the drawing order here (cooker, sockets, shutter), not the order
	/// in which the fields are declared.
	/// </summary>
	void DoMyWindowCuisine(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Gazinière : ");
		if (cuisineGaziniereOK==true)
        {
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 35, 200, 20), "Prises électriques : ");
		if (cuisinePrisesOK==true)
		{
			GUI.Label(new Rect(250, 35, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 35, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 50, 200, 20), "Volet roulant : ");
		if (cuisineVoletOK==true)
		{
			GUI.Label(new Rect(250, 50, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 50, 30, 30), wrong);
		}
	}
	
	/// <summary>
	/// The sofa row reads salonAssisesOK, and each of the other rows reads the flag named after it.
	/// </summary>
	void DoMyWindowSalon(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Canapé : ");
		if (salonAssisesOK==true)
		{
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}
		
        GUI.TextArea(new Rect(10, 35, 200, 20), "Tapis : ");
		if (salonTapisOK==true)
		{
			GUI.Label(new Rect(250, 35, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 35, 30, 30), wrong);
		}
		
        GUI.TextArea(new Rect(10, 50, 200, 20), "Prises électriques : ");
		if (salonPrisesOK==true)
		{
			GUI.Label(new Rect(250, 50, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 50, 30, 30), wrong);
		}
		
        GUI.TextArea(new Rect(10, 65, 200, 20), "Volets roulants : ");
		if (salonVoletsOK==true)
		{
			GUI.Label(new Rect(250, 65, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 65, 30, 30), wrong);
		}
	}
	
	/// <summary>
	/// Four rows ending at y 65 fit inside the 90 px height given to this window in OnGUI.
	/// </summary>
	void DoMyWindowChambre(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Fil du téléphone : ");
		if (chambreFilsOK==true)
		{
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 35, 200, 20), "Tapis : ");
		if (chambreTapisOK==true)
		{
			GUI.Label(new Rect(250, 35, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 35, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 50, 200, 20), "Prises électriques : ");
		if (chambrePrisesOK==true)
		{
			GUI.Label(new Rect(250, 50, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 50, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 65, 200, 20), "Volets roulants : ");
		if (chambreVoletsOK==true)
		{
			GUI.Label(new Rect(250, 65, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 65, 30, 30), wrong);
		}
	}
	
	/// <summary>
	/// This window has five rows, like ENTREE, which is why both windows are 105 tall.
	/// </summary>
	void DoMyWindowSdB(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Flaque d'eau au sol : ");
		if (sdbFlaqueOK==true)
		{
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 35, 200, 20), "Robinet qui coule: ");
		if (sdbRobinetOK==true)
		{
			GUI.Label(new Rect(250, 35, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 35, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 50, 200, 20), "Baignoire : ");
		if (sdbBaignoireOK==true)
		{
			GUI.Label(new Rect(250, 50, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 50, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 65, 200, 20), "Prises électriques : ");
		if (sdbPrisesOK==true)
		{
			GUI.Label(new Rect(250, 65, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 65, 30, 30), wrong);
		}

        GUI.TextArea(new Rect(10, 80, 200, 20), "Volets roulants : ");
		if (sdbVoletsOK==true)
		{
			GUI.Label(new Rect(250, 80, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 80, 30, 30), wrong);
		}
	}
	
	/// <summary>
	/// With a single row this window is only 50 tall. Placed 235 below centre, it ends 5 px above
	/// the bottom of the 290 px half-box.
	/// </summary>
	void DoMyWindowWC(int windowID) {
        GUI.TextArea(new Rect(10, 20, 200, 20), "Cuvette : ");
		if (wcCuvetteOK==true)
		{
			GUI.Label(new Rect(250, 20, 30, 30), right);
		}
		else {
			GUI.Label(new Rect(250, 20, 30, 30), wrong);
		}
	}
}
