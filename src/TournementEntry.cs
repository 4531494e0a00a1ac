/*
 * Holds a tournament's display name, logo texture and model together, all set once through the
 * constructor.
 */
using UnityEngine;

public class TournementEntry
{
    public string name;
    public Texture2D logo;
    public WelteVia.TournamentModel model;

    public TournementEntry(string name, Texture2D logo, WelteVia.TournamentModel model)
    {
        this.name = name;
        this.logo = logo;
        this.model = model;
    }
}
