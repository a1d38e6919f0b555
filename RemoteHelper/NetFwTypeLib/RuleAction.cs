namespace NetFwTypeLib {

    /// <summary>
    /// What a firewall rule does with the traffic it matches.
    /// </summary>
    public enum RuleAction {
        Block = 0,
        Allow = 1
    }
}
