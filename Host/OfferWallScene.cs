// The offer wall of the main menu: the wall, its open button on the main screen, and its list
// screen (closed until the open button is clicked) with the row that the list copies per offer.
using UnityEngine;

static partial class Scenes
{
	static void OfferWallObjects(MainMenu menu, GameObject camera)
	{
		GameObject wall = Make.Obj("OfferWall");
		wall.AddComponent<OfferWall>();
		var open = wall.AddComponent<OfferWall_OpenButton>();
		open.button = Button("OfferWallButton", menu.mainScreen.transform.Find("Anchor Center").gameObject, "tOfferWall");

		GameObject screen = Make.Obj("OfferWallScreen", camera, false);
		var list = screen.AddComponent<OfferWall_List>();
		list.anchorItems = Make.Obj("Items", screen);
		list.anchorItems.transform.localPosition = new Vector3(0f, 2f, 0f);
		list.anchorItems.AddComponent<MUI_Scroll>();
		list.anchorItems.AddComponent<MUI_setup_Scaler>();

		var row = list.itemPrefab = new OfferWallItemObject();
		row.group = Make.Obj("Offer", screen);
		row.group.transform.localPosition = new Vector3(0f, 2f, 0f);
		row.button = Make.Obj("Button", row.group);
		Click(row.button, screen, "OnClickInstall");
		Make.Text("Text", row.button);
		row.icon = Make.Obj("Icon", row.group);
		row.icon.AddComponent<MeshRenderer>();
		row.name = Make.Text("Name", row.group);
		row.installInfo = Make.Text("InstallInfo", row.group);
		row.descriptionButton = Make.Obj("DescriptionButton", row.group);
		Click(row.descriptionButton, screen, "OnClickShowDescription");
		row.nextPos = Make.Obj("NextPos", screen);
		row.nextPos.transform.localPosition = new Vector3(0f, 0.8f, 0f);

		list.descriptionGroup = Make.Obj("Description", screen);
		list.descriptionText = Make.Text("Text", list.descriptionGroup);
		Click(Button("Close", list.descriptionGroup, "tClose"), screen, "OnClickCloseDescription");
		list.buttonBack = Button("Back", screen, "tBack");

		ShowHide(open.button, screen, menu.mainScreen);
		ShowHide(list.buttonBack, menu.mainScreen, screen);
	}
}

