/*
 * Stores the colour picked from a palette of toggles, and marks the network player as a player
 * when the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPallete : MonoBehaviour
{
	
	[SerializeField]public UnityEngine.Color SelectedColor;
	[SerializeField]public  Toggle[] Colors;
	
	
	void Start () {

		for( int i = 0; i< Colors.Length;i++) {
		}
	}
 
	
    /// <summary>
    /// The passed object must carry a NewBehaviourScript, whose myColor becomes SelectedColor.
    /// </summary>
    public void GetColor (GameObject you) {
       SelectedColor = you.GetComponent<NewBehaviourScript>().myColor;
	   var json  = JsonUtility.ToJson( new ColorClass {colorPallete = SelectedColor} );
       
	 }
       public void ClosePanel()
   {
       NetworkConnection.instance.Player.GetComponent<PlayerMovement>().myData.isPlayer = true;
       
   }
	
	
	
	
	
	
	
	public class ColorClass
	{
		public Color colorPallete;
	}
	
}
