/*
 * A node on the path. When the Player enters its trigger, it hands Player the link points for the
 * next move and disables its own collider so that the trigger fires once. ThrowObject then breaks
 * the node apart: it stops the children's animation and path following, pushes each child's first
 * grandchild outward with physics, detaches the node and destroys it after 3 s. In mode 3 the
 * throw is deferred: each node that is hit stores itself on GameManager and throws the node stored
 * before it.
 */
using DG.Tweening;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UIElements;

public class releasenode : MonoBehaviour
{
    public GameObject ObjectThatDestoy;
    public int CurrentAnimation;
    public bool CanThrowINlevelMode3;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            SoundManager._soundManager.RichToNextTarget();
            GameObject PickUppoint;
            GameObject PriviouseUppoint;
            // Child 1 holds ForSecondLink, whose Target is the next node for speed movement. Child
            // 0 holds ForFirstLink, whose Target is the previous node for normal movement.
            GameObject Nextpoint= this.gameObject.transform.parent.GetChild(1).GetComponent<ForSecondLink>().Target.gameObject;
            GameObject CurrentPoint= this.gameObject.transform.parent.GetChild(1).gameObject;
            Player._instance.NextNodeforSpeed = Nextpoint;
            Player._instance.CurrentNodeforSpeed = CurrentPoint;
            PriviouseUppoint= this.gameObject.transform.parent.GetChild(0).GetComponent<ForFirstLink>().Target.gameObject;
            PickUppoint= this.gameObject.transform.parent.GetChild(0).gameObject;
            Player._instance.PriviouseNodeForNormal = PriviouseUppoint;
            Player._instance.currentNodeForNormal = PickUppoint;
            // Disabling the collider stops a second entry from repeating the hand-off and the
            // throw.
            this.gameObject.transform.GetComponent<CircleCollider2D>().enabled= false;
            if (PlayerSaveManager.GetInt("CurrentOpenLevelMode") != 3)
            {
                ThrowObject();
            }
            else
            {
                // The first node hit in mode 3 finds nothing stored, so nothing is thrown yet.
                if (GameManager._intance.LastGameObjectForLevelMode4)
                {
                    GameManager._intance.LastGameObjectForLevelMode4.ThrowObject();
                }
                GameManager._intance.LastGameObjectForLevelMode4 = this.gameObject.GetComponent<releasenode>();
            }
        }
    }
    
    public void ThrowObject()
    {
        // Records the object that DestoryObject will remove 3 s later.
        ObjectThatDestoy=this.gameObject;
        this.gameObject.GetComponent<Animator>().enabled = false;
        for(int i=0;i<this.gameObject.transform.childCount; i++)
        {
            if (this.gameObject.transform.GetChild(i).GetComponent<PathFollowLevel2>())
            {
                this.gameObject.transform.GetChild(i).GetComponent<PathFollowLevel2>().enabled = false;
            }
            else if (this.gameObject.transform.GetChild(i).GetComponent<PathFollowLevel3>())
            {
                this.gameObject.transform.GetChild(i).GetComponent<PathFollowLevel3>().enabled = false;
            }
            if (this.gameObject.transform.GetChild(i).GetChild(0).GetComponent<CircleCollider2D>())
            {
                this.gameObject.transform.GetChild(i).GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
                // The direction runs from the node's centre to the grandchild and is normalized,
                // so the push points straight outward.
                Vector3 dir = this.gameObject.transform.GetChild(i).GetChild(0).position - this.transform.position;
                dir.Normalize();
                // Turning off kinematic lets physics move the body, so the impulse takes effect.
                this.gameObject.transform.GetChild(i).GetChild(0).GetComponent<Rigidbody2D>().isKinematic = false;
                // One push, as an impulse: the body's mass sets how fast it flies outward.
                this.gameObject.transform.GetChild(i).GetChild(0).GetComponent<Rigidbody2D>().AddForce(dir, ForceMode2D.Impulse);
                if (this.gameObject.transform.GetChild(i).GetComponent<Animator>())
                {
                    this.gameObject.transform.GetChild(i).GetComponent<Animator>().enabled = false;
                }
            }
        }
        // Detaching lets the pieces fly free of their former parent.
        this.gameObject.transform.parent = null;
        Invoke("DestoryObject", 3f);
    }
    public void ResertDoTweenAnimation()
    {
        for(int i=0;i<transform.childCount;i++)
        {
            // Each child's DOTweenPath restarts from the beginning.
            transform.GetChild(i).GetComponent<DOTweenPath>().DORestart();
        }
    }
    void DestoryObject()
    {
        Destroy(ObjectThatDestoy);
    }
}
