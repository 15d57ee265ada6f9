#region enum SetupStep

/// <summary>
/// The wizard's steps. Prerequisite comes first; Restore is the beginning again after going back
/// from Welcome; Finish follows a successful apply.
/// </summary>
internal enum SetupStep
{
	Prerequisite,
	Welcome,
	License,
	RelatedVersionConflict,
	Modify,
	PreApply,
	Progress,
	Restore,
	Finish
}

#endregion
