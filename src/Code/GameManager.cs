/*
 * Holds lazily created, process-wide counters for the scene index, tickets and family members, all
 * reached through GetIstance. NextScene advances the scene and stores the new ticket count. It
 * drops one family member when the tickets equal the members minus one.
 */
using System.Security.AccessControl;
using UnityEngine;

public class GameManager
{
    private static GameManager Istance = null;

    private int currentScene;
    private int currentMembersFamily;
    private int currentTickets;

    private GameManager()
    {
        InitVariables();
    }

    public static GameManager GetIstance()
    {
        if (Istance == null)
        {
            Istance = new GameManager();
        }
        return Istance;
    }

    public void InitVariables()
    {
        currentScene = 6;
        currentTickets = 5;
        currentMembersFamily = 5;
    }

    public void NextScene(int nextTickets)
    {
        currentScene++;
        currentTickets = nextTickets;

        // Example: with 5 members, passing 4 tickets lowers the members to 4.
        if(nextTickets == currentMembersFamily - 1)
        {
            currentMembersFamily--;
        }
    }
}
