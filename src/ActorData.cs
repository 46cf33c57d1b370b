using UnityEngine;

//*
// * Podaci o glumcu iz knjige: ime, folder sa teksturama, trenutna odeca i frizura
//*/
public class ActorData
{
	public string name;
	// Folder pod Resources/Texture u kome su sprite-ovi glumca
	public string texture;
	public string clothes = "Default";
	public string hair = "Straight";
}
