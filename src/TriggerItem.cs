/*
 * When item() is called, the item first returns early and stays active if the current play state
 * is listed in m_outState. Otherwise it runs the GameManager handler chosen by m_item and
 * deactivates itself.
 */
using UnityEngine;

/// <summary>
/// A pooled item on a lane: touching it calls the GameManager handler that m_item names, then
/// hides it.
/// </summary>
public class TriggerItem : TriggerMoving
{
    public play_item m_item;
    /// <summary>
    /// m_index is read only by heartup and windPower, m_count only by pigeon and pigeonpoo, and
    /// m_weather only by the weather case.
    /// </summary>
    public int m_index;
    public int m_count;
    public weather m_weather;

    public override void item()
    {
        if (m_outState != null)
        {
            for (int i = 0; i < m_outState.Length; i++)
            {
                // A null or empty m_outState lets the item fire in every play state.
                if (m_outState[i] == GameManager.instance.current_playState())
                {
                    return;
                }
            }
        }

        switch (m_item)
        {
            case play_item.coin:
                GameManager.instance.item_money();
                break;
            case play_item.heartup:
                GameManager.instance.item_heartup(m_index);
                break;
            case play_item.HPdownSlow:
                GameManager.instance.item_HPdownSlow();
                break;
            case play_item.HPdown:
                GameManager.instance.item_HPdown();
                break;
            case play_item.NorTurbo:
                GameManager.instance.item_NorTurbo();
                break;
            case play_item.windPower:
                GameManager.instance.item_windPower(m_index);
                break;
            case play_item.pigeon:
                GameManager.instance.item_pigeon(m_count);
                break;
            case play_item.pigeonpoo:
                GameManager.instance.item_pigeonpoo(m_count);
                // pigeonpoo is the only case that also updates the UI directly.
                UIManager.instance.pigeonpoo(true);
                break;
            case play_item.weather:
                GameManager.instance.item_weather(m_weather);
                break;
            case play_item.dead:
                GameManager.instance.trigger_dead();
                break;
        }

        // Runs after every case, including an m_item value that matches no case, so a handled item
        // is always hidden.
        gameObject.SetActive(false);
    }
}
