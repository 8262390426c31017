namespace EditionsSpec.Historiques
{
	/// <summary>
	/// Regroupement des historiques généraux : champ SQL de rupture et éléments du catalogue
	/// (UID, libellé) du niveau.
	/// </summary>
	public enum HistoriqueParChoix
	{
		[ChoixHistoriqueParAttribute("h.no_sous_famille", "{c89dca8f-b44e-46be-ac46-c83b59352965}", "{6a587953-0832-40a8-bf1f-cd2d1f952d24}")]
		RFS
	}
}
