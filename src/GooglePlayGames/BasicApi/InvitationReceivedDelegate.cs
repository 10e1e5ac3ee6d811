namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Invitation received delegate.
    /// </summary>
    /// <param name="invitation">The invitation.</param>
    /// <param name="shouldAutoAccept">If <c>true</c> should auto accept.</param>
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation,
                                                    bool shouldAutoAccept);
}
