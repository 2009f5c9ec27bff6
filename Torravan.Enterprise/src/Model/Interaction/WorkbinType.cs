namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// Whose a workbin is: an agent's, a place's, or a group's of either (numbered as the
	/// interaction server numbers them).
	/// </summary>
	public enum WorkbinType
	{
		Agent = 1,
		Place,
		PlaceGroup,
		Group,
		AgentGroup = Group,
		PersonalWorkbin = Agent,
		TeamWorkbin = AgentGroup,
	}
}
