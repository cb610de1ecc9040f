/*
 * Spawns a wave of child planes from a boss point, once per enable, and hides the plane's visible
 * children shortly afterwards.
 */
using UnityEngine;
using SkyGameKit;

public class EnemyMamaPlane : EnemyEx
{
    int check;
    public GameObject childrenPlane;
    public Transform pointSpawnChild;

    void OnEnable()
    {
        check = 0;
        childrenPlane.SetActive(true);
        if (pointSpawnChild == null)
        {
            pointSpawnChild = transform;
        }
    }    

	[EnemyAction]
	public void SpawnEnemyChildrenPlane(string name)
	{
        // check makes a second call do nothing until OnEnable resets it. The named turn must be a
        // SpawnByBoss, whose boss is set so that children appear at pointSpawnChild.
        if(check == 0 && pointSpawnChild != null)
        {
            TurnManager turn = FreeWave.GetTurn(name);
            (turn as SpawnByBoss).boss = pointSpawnChild;
            FreeWave.StartTurn(turn);

            this.Delay(0.05f,() => 
            {
                childrenPlane.SetActive(false);                
            });
            check++;
        }
    }
}
