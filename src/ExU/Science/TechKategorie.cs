using System;

namespace ExU.Science
{
	/// <summary>
	/// Die TechKategorien bestimmen (Mehrfachzuordnung / wir haben hier ein Bit-Feld), welche
	/// Eigenschaft das Objekt bietet. So sind z.B. Waffen-Techs und Schiffsrumpf Techs nicht
	/// gleich benutzbar / bzw. erst, wenn der Techlevel 'kritisch' wird, geht Schaden am Schiff.
	/// </summary>
	[Flags]
	public enum TechKategorie : int
	{
		None = 0,
		IsShipTech	= 1,	// Technologie trifft auf Schiffs/Bodensysteme zu
		IsShip = 2,			// -" - auf Schiffe
		CanBeBuild = 4,		// die Technologie ist verfügbar / und nutzbar 
		ProductionModificator = 256,	// -"- ist ein Produktionsmodifikator
		ScienceModificator = 512,		// -"- ist ein Wissenschaftsmodifikator
		AgricultureModificator = 1024,	// -"- ist ein LandwirtschaftsmodifiK
		MoraleModificator = 2048		// -"- ist ein Morale-Modifikator
	}
}
