using UnityEngine;

/// <summary>
/// The home screen: its scroll panel and its balance labels.
/// </summary>
public class MainControl : MonoBehaviour
{
	public static MainControl Instance;
	public UIDraggablePanel scrollHomePanel;
	public UILabel coinsLabel;
	public UILabel diamondsLabel;
	public UILabel rubiesLabel;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void UpdateTabDisplay()
	{
		coinsLabel.text = GlobalData.inventory.coins + "";
		diamondsLabel.text = GlobalData.inventory.diamonds + "";
		rubiesLabel.text = GlobalData.inventory.rubies + "";
	}
}
