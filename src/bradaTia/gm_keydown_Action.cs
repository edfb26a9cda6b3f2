namespace bradaTia {
	/// <summary>
	/// The action gm runs for a debug key.
	/// </summary>
	public delegate void gm_keydown_Action();
}
