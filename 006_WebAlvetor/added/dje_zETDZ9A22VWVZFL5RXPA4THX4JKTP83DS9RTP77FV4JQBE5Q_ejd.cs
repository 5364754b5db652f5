// One point of a RuleSet path.
internal partial struct dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd
{
    private double x;
    private double y;

    public dje_zETDZ9A22VWVZFL5RXPA4THX4JKTP83DS9RTP77FV4JQBE5Q_ejd(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    public double GetY()
    {
        return y;
    }
}
