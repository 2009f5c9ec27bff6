namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// Whose a workbin is: an agent's, a place's, or a group's of either.
	/// </summary>
	public enum WorkbinType
	{
		Agent,
		Place,
		PlaceGroup,
		Group,
		AgentGroup = Group,
		PersonalWorkbin,
		TeamWorkbin,
	}
}
