/*
 * Boss state that does nothing; BossLoseProcessor switches to it once the death animation has
 * finished.
 */
using UnityEngine;
using PelbeLor.Library;

public class BossInvaildProcessor : IStateProcessor
{
    public BossInvaildProcessor(Boss boss)
    {
        
    }

    public void Begin()
    {
        
    }

    public void Update(float dt)
    {
       
    }

    public void End()
    {
        
    }

    public bool IsInterruptable()
    {
        return true;
    }
}
