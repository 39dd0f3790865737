/*
 * Holds the inspector-assigned labels and marks of one shop top entry and exposes setters for
 * them. Init hides every mark and clears programId.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopTopComponent : MonoBehaviour
{
    public UiLabelTextId titleLabel;
    public UiLabelTextId infoLabel;
    public List<GameObject> markList = new List<GameObject>();
    public GameObject newIcon;
    public GameObject limitIcon;
    public int programId;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init() {
        programId = 0;
        foreach( var obj in this.markList ) {
            obj.SetActive( false );
        }
        if( newIcon != null ) {
            newIcon.SetActive( false );
        }
        if( limitIcon != null ) {
            limitIcon.SetActive( false );
        }
    }

    public void SetTitleLabel( int _textId ) {
        this.titleLabel.SetTextId( _textId );
    }
    
    public void SetInfoLabel( int _textId ) {
        this.infoLabel.SetTextId( _textId );
        // Shows column 2 of the text row.
        this.infoLabel.SetTextNo( 2 );
    }

    /// <summary>
    /// Hides every markList entry and shows only the one at _iconNum, which must be a valid index.
    /// </summary>
    public void SetIcon( int _iconNum ) {
        foreach( var obj in this.markList ) {
            obj.SetActive( false );
        }
        this.markList[_iconNum].SetActive( true );
    }
    
    public void SetNewIcon() {
        this.newIcon.SetActive( true );
    }
    
    public void SetLimitIcon() {
        this.limitIcon.SetActive( true );
    }

}
