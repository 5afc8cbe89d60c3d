using UnityEngine;

/// <summary>
/// Walking part of NPC: in along MovePath to the stand, out along ExitPath.
/// </summary>
public partial class NPC
{
    private void OnMove()
    {
        if(!Walk())
        {
            return;
        }
        // At the end of the path the visitor stands and buys for a short while.
        if(MovePath.Count > 0)
        {
            MovePoint = MovePath[0].position;
            MovePath.RemoveAt(0);
        }
        else
        {
            Status = NPCStatus.Buying;
            BuyingTimer = UnityEngine.Random.Range(1f, 2f);
            mAnim.SetBool("Walk", false);
        }
    }

    private void OnExit()
    {
        if(!Walk())
        {
            return;
        }
        if(ExitPath.Count > 0)
        {
            MovePoint = ExitPath[0].position;
            ExitPath.RemoveAt(0);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Steps toward MovePoint at MoveSpeed; true once there.
    /// </summary>
    private bool Walk()
    {
        transform.position = Vector3.MoveTowards(transform.position, MovePoint, MoveSpeed * Time.deltaTime);
        return transform.position == MovePoint;
    }
}
