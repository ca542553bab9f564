using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hit region of a multi-part target; a player bomb entering it reports this sub-collider to the
/// owning element.
/// </summary>
public class MicroCollider : MonoBehaviour
{
    public MapElement Owner;
    [SerializeField] private GameObject GameObj;
    
    
    // Use this for initialization
    void Start () {
		// Owner is resolved in Start, so a hit before Start would find it unset.
		Owner = GameObj.GetComponent<MapElement>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "PlayerBomb" )
        {
            Owner.SetMicroCollider(this.gameObject);

        }
    }
}
