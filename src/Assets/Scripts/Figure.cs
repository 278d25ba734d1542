/*
 * Represents one chess piece in a Unity scene: it holds the model it instantiates, the board cell
 * it stands on, and an AnimationSequence that plays its moves. Validation runs Move →
 * ResolutionHod (a trial move followed by Shah on the own king) → a per-type MoveX rule, and
 * RezultPoddavkiHod applies the forced-capture flag. Shah calls the two-argument Move on each
 * enemy, so the king-safety trial does not recurse. Moving carries out a real turn: it validates,
 * records history, queues animations or snaps the model, resolves captures, the corner-rook shift
 * and en passant, then switches Data.hod and recomputes the end-of-game flags. Nearly all rules
 * read and write shared static state in Data: cells, figures, history, hod, typeGame and
 * checkAttack. Triple games address cells with indices up to 11, and the code joins regions of
 * that grid by remapping indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Each instance pairs a model GameObject with a Cell. The Cell setter keeps cell.figure and the
/// figure's cell pointing at each other, so moves should go through that property; the only
/// exception is the reversible trial in ResolutionHod.
/// </summary>
public class Figure {
    // 3D
    private GameObject   		obj;

    // data
    private Cell                cell;
    /// <summary>
    /// Selects the prefab name and the MoveX rule that Move dispatches to.
    /// </summary>
    private TypeFigur           type;
    /// <summary>
    /// Can change during play: IzmenaFigure flips it after a capture, and the property setter is
    /// public.
    /// </summary>
    private ColorPlayer         color;
    /// <summary>
    /// Enemy pawn to remove by en passant. MovePawn sets it during validation; Moving clears it
    /// before validating and deletes that pawn after the move.
    /// </summary>
    private Figure              pawnFirstJump;
	private AnimationSequence   animationSequence;

    /// <summary>
    /// Name joins Type and this value, e.g. Pawn with 3 gives Pawn3.
    /// </summary>
    private int                 number;

    /// <summary>
    /// Set true at the end of each successful Moving. Rokirovka reads it on both the king and the
    /// corner figure.
    /// </summary>
    private bool                move;
    /// <summary>
    /// Set by Rokirovka when the validated target is a corner-rook move, as a side effect of
    /// validation. RokirovkaMove checks the king's landing index again before shifting the rook,
    /// and clears the flag afterwards.
    /// </summary>
    private bool                rokirovka;

	/// <summary>
	/// Scratch value in Moving: it is first a world distance, then divided by
	/// AnimationStep.GetSpeedMoveFigure to give the timings passed to AddSequence.
	/// </summary>
	private float moveDistance;
	private float moveAnimation;
	public bool flag;

	/// <summary>
	/// время анимации
	/// </summary>
	private float timeAnimation;
	
	/// <summary>
	/// Максимальное время анимации
	/// </summary>
	private float maxTimeAnimation;
    
	#region Constructor
	// автомат
	/// <summary>
	/// Initializes a new instance of the <see cref="Figure"/> class.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="color">Color.</param>
	/// <param name="position">Position.</param>
	public Figure (TypeFigur type, ColorPlayer color, Point position){
		// Builds a figure from a point instead of a cell. The model is loaded from the
		// Chapaev/Chapaev entry of Data.assetBundle; point.y becomes world x and point.x becomes
		// world z, so Point(1,6) sits at (6,0,1). No cell is assigned, so Cell stays null, and
		// MoveChapaev works only on the model's transform and rigidbody.
		this.type = type;
		this.color = color;
		this.animationSequence = new AnimationSequence(this);
		
        // The per-color parent object is found by name and created once if absent; the parent
        // assignment at the end of the constructor depends on it existing.
        if(GameObject.Find("Figure"+color.ToString())==null){
            new GameObject("Figure"+color.ToString());
        }

		obj = (GameObject)MonoBehaviour.Instantiate(Data.assetBundle["Chapaev/Chapaev"].Load(type.ToString()));
		obj.name = type + "" + color;
		obj.transform.position = new Vector3(position.y,0,position.x);
		obj.transform.localScale = Vector3.one * 1.0f;
		
		// Models without a Renderer on their root keep their own texture; otherwise Texture/Figure
		// plus the color name is applied.
		if(obj.renderer!=null)
			obj.renderer.material.mainTexture = (Texture2D)Resources.Load("Texture/Figure" + color.ToString());
		
		obj.transform.parent = GameObject.Find("Figure"+color.ToString()).transform;
	}
    // single
    /// <summary>
    /// Initializes a new instance of the <see cref="Figure"/> class.
    /// </summary>
    public Figure(TypeFigur type,ColorPlayer color,Cell cell,int number = 0){
        // Places the figure through the Cell setter, so any figure already linked to that cell has
        // its Cell cleared. maxTimeAnimation gets a random float from 0 to 0.7 for each figure,
        // and the constructor ends by starting the Idle animation through Data.
        this.type = type;
        this.color = color;
        
        this.number = number;

		this.maxTimeAnimation = UnityEngine.Random.Range(0, 0.7f);

        // Assigned before the model exists; the setter touches only the cell links, not obj.
        Cell = cell;

		this.animationSequence = new AnimationSequence(this);

        if(GameObject.Find("Figure"+color.ToString())==null){
            new GameObject("Figure"+color.ToString());
        }

		string set = PlayerPrefs.GetString("SetFigure");

		// The prefab set comes from the PlayerPrefs key SetFigure. If Prefabs/set/type does not
		// load, Classic is used, which avoids instantiating a missing asset.
		if(UnityEngine.Resources.Load("Prefabs/" + set + "/" + type.ToString())==null)
			set = "Classic";

		// Triple games always use Classic, even when the chosen set has the prefab.
		if(Data.typeGame == TypeGame.Triple){
			set = "Classic";
		}

        obj = (GameObject)MonoBehaviour.Instantiate(UnityEngine.Resources.Load("Prefabs/" + set + "/" + type.ToString()));
        obj.name = type.ToString() + "" + color;
		
        obj.transform.localScale *= 1.0f;

        if(obj.renderer!=null)
            obj.renderer.material.mainTexture = (Texture2D)UnityEngine.Resources.Load("Texture/Figure" + color.ToString());

        obj.transform.parent = GameObject.Find("Figure"+color.ToString()).transform;
        
        move = false;

		Data.StartAnimationFigure(this,Data.GetNameAnimation(this, TypeAnimation.Idle));
    }
	/// <summary>
	/// Initializes a new instance of the <see cref="Figure"/> class.
	/// </summary>
	public Figure(TypeFigur type,ColorPlayer color,Cell cell,int number, string set){
		// Same steps as the cell constructor, except the set name comes from the set argument
		// instead of PlayerPrefs. Classic still replaces it when that prefab does not load or the
		// game is Triple.
		this.type = type;
		this.color = color;
		
		this.number = number;

		this.maxTimeAnimation = UnityEngine.Random.Range(0, 0.7f);

		Cell = cell;

		this.animationSequence = new AnimationSequence(this);
		
		if(GameObject.Find("Figure"+color.ToString())==null){
			new GameObject("Figure"+color.ToString());
		}

		string setName = set;

		if(UnityEngine.Resources.Load("Prefabs/" + setName + "/" + type.ToString())==null)
			setName = "Classic";

		if(Data.typeGame == TypeGame.Triple){
			setName = "Classic";
		}
		
		obj = (GameObject)MonoBehaviour.Instantiate(UnityEngine.Resources.Load("Prefabs/" + setName + "/" + type.ToString()));
		obj.name = type.ToString() + "" + color;
		
		obj.transform.localScale *= 1.0f;
		
		if(obj.renderer!=null)
			obj.renderer.material.mainTexture = (Texture2D)UnityEngine.Resources.Load("Texture/Figure" + color.ToString());
		
		obj.transform.parent = GameObject.Find("Figure"+color.ToString()).transform;
		
		move = false;

		Data.StartAnimationFigure(this,Data.GetNameAnimation(this, TypeAnimation.Idle));
	}
	#endregion
	
    #region Getter and Setter
    public GameObject Obj{
        get { return obj; }
        set { obj = value; }
    }

    /// <summary>
    /// Keeps both directions of the link in step. Example: putting A on a cell held by B first
    /// clears A's old cell. It then sets B.Cell to null, which empties the target and leaves B with
    /// no cell, and finally links A both ways. Assigning null only detaches the figure.
    /// ResolutionHod writes the fields directly instead, so its trial can be restored exactly.
    /// </summary>
    public Cell Cell{
        get{ 
            return cell;
        }
        set { 
            if(cell!=null)
                cell.figure = null;
            
            if(value!=null && value.figure!=null)
                value.figure.Cell = null;

            cell = value;

            if(cell!=null)
                cell.figure = this;
        }
    }

    public TypeFigur Type{
        get{ return type; }
    }

    public ColorPlayer Color{
        get{ return color; }
        set { color = value; }
    }
    
    public int Number{
        get{ return number; }
        set { number = value; }
    }

    /// <summary>
    /// Joins the type name with number, e.g. Knight and 2 give Knight2.
    /// </summary>
    public string Name{
        get{ return Type + "" + number; }
    }

	/// <summary>
	/// Время анимации
	/// </summary>
	public float TimeAnimation{
		get{ return timeAnimation; }
		set { timeAnimation = value; }
	}

	/// <summary>
	/// Максимальное время анимации
	/// </summary>
	/// <value>The max time animation.</value>
	public float MaxTimeAnimation{
		get{ return maxTimeAnimation; }
		set { maxTimeAnimation = value; }
	}

	public AnimationSequence AnimationSequence{
		get{ return animationSequence; }
		set{ animationSequence = value; }
	}
    #endregion

    #region Update
    /// <summary>
    /// Snaps the model to its cell's position and turns it toward its color's direction. In Triple
    /// each of the three colors has its own look target; in other modes only White and Black are
    /// turned. It needs a non-null cell. It is called after instant moves: Triple moves, the rook
    /// shift, and captures without animation.
    /// </summary>
    public void Update(){
        obj.transform.position = cell.GetPositionFigure();

        if(Data.typeGame == TypeGame.Triple){

            if(color==ColorPlayer.White)
                obj.transform.LookAt(obj.transform.position + Vector3.forward);

            if(color==ColorPlayer.Black)
                obj.transform.LookAt(obj.transform.position + Vector3.back*3 + Vector3.left*5);
            
            if(color==ColorPlayer.Red)
                obj.transform.LookAt(obj.transform.position + Vector3.back*3 + Vector3.right*5);

        }else{
            if(color==ColorPlayer.White)
                obj.transform.LookAt(obj.transform.position + Vector3.forward);

            if(color==ColorPlayer.Black)
                obj.transform.LookAt(obj.transform.position + Vector3.back);
        }
    }
    #endregion

    #region Move
    /// <summary>
    /// Перемещение фигуры с учетом правил
    /// </summary>
    /// <returns>
    /// true - если перемещение разрешено,
    /// false - перемещение запрещено
    /// </returns>
    /// <param name='newCell'>
    /// Новая позиция фигуры
    /// </param>
    public bool Move(Cell newCell){
        // Full legality check. It rejects a missing cell and a target that Data.CellOwn reports
        // for this color. In Poddavki it also rejects an occupied target not owned by this color
        // while Data.hod is White. ResolutionHod then refuses moves that leave the own king on a
        // reachable cell, and only after that does the per-type rule decide. The per-type rules
        // may set rokirovka or pawnFirstJump as side effects.
        if(cell==null || newCell==null || Data.CellOwn(newCell.point,color))
            return false;
        
        if(Data.hod==ColorPlayer.White && !Data.CellOwn(newCell.point,color) && !Data.CellEmpty(newCell.point) && Data.typeGame==TypeGame.Poddavki)
            return false;

        if(this.ResolutionHod(newCell)){
            switch(type){
            case TypeFigur.King:    
                return MoveKing(newCell);
            case TypeFigur.Queen :
                return MoveQueen(newCell);
            case TypeFigur.Rook :
                return MoveRook(newCell);
            case TypeFigur.Bishop:
                return MoveBishop(newCell);
            case TypeFigur.Knight :
                return MoveKnight(newCell);
            case TypeFigur.Pawn :
                return MovePawn(newCell);
            }
        }

        return false;
    }
    /// <summary>
    /// Reachability check without the king-safety trial. Shah calls it for each enemy, which keeps
    /// Move → ResolutionHod → Shah → Move from looping. The king variant it picks also skips
    /// Rokirovka, which itself calls Shah.
    /// </summary>
    public bool Move(Cell newCell,bool resolution){
        if(cell==null || newCell==null || Data.CellOwn(newCell.point,color))
            return false;
        
        if(Data.hod==ColorPlayer.White && !Data.CellOwn(newCell.point,color) && !Data.CellEmpty(newCell.point) && Data.typeGame==TypeGame.Poddavki)
            return false;
        
        switch(type){
        case TypeFigur.King:    
            return MoveKing(newCell,true);
        case TypeFigur.Queen :
            return MoveQueen(newCell);
        case TypeFigur.Rook :
            return MoveRook(newCell);
        case TypeFigur.Bishop:
            return MoveBishop(newCell);
        case TypeFigur.Knight :
            return MoveKnight(newCell);
        case TypeFigur.Pawn :
            return MovePawn(newCell);
        }
        
        return false;
    }
    /// <summary>
    /// Flicks the model toward the point under the mouse. A ray from Camera.main finds the hit
    /// point, and the force is the flat (y = 0) offset from the model to that point. Its length is
    /// capped by a per-type range, halved for pawns, and scaled by 100 into AddForce. Example: a
    /// pawn with a hit 6 units away is capped at 4, halved to 2, and pushed with a force of length
    /// 200. Nothing happens when the ray hits no collider.
    /// </summary>
    public void MoveChapaev(){
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit)) {
			float distance = Vector3.Distance(hit.point,obj.transform.position);

			float distanceRange = 1;

			switch(Type){
			case TypeFigur.Rook : distanceRange = 6;break;
			case TypeFigur.Knight : distanceRange = 6;break;
			case TypeFigur.Bishop : distanceRange = 6;break;
			case TypeFigur.Queen : distanceRange = 7;break;
			case TypeFigur.King : distanceRange = 8;break;
			case TypeFigur.Pawn : distanceRange = 4;break;
			}

			Vector3 hitPosition = new Vector3(hit.point.x,0,hit.point.z);
			Vector3 objPosition = new Vector3(obj.transform.position.x,0,obj.transform.position.z);

			Vector3 force = hitPosition - objPosition;

			// The cap compares the full 3D distance, while the force itself is the flattened
			// vector.
			if(distance>distanceRange)
				force = force.normalized * distanceRange;

			if(Type==TypeFigur.Pawn)
				force/=2;

			obj.rigidbody.AddForce(force*100);
        }
    }
    /// <summary>
    /// Outside Triple, the corner-rook move through Rokirovka is tried first, except in Quest and
    /// while Data.checkAttack is set. Otherwise any one-cell step is allowed, filtered by
    /// RezultPoddavkiHod. The Triple branch has no forced-capture filter and adds index pairs that
    /// count as neighbours across region borders.
    /// </summary>
    private bool MoveKing(Cell newCell){
        if(Data.typeGame!=TypeGame.Triple){
            if(!Data.checkAttack && Data.typeGame!=TypeGame.Quest && Rokirovka(newCell))
                return true;

            if(Mathf.Abs(newCell.point.x-cell.point.x)<=1 && Mathf.Abs(newCell.point.y-cell.point.y)<=1){
                return RezultPoddavkiHod(newCell);
            }
        }else{
            
            if(!Data.checkAttack && Rokirovka(newCell))
                return true;
            
            // Indices 7 and 8 are never neighbours on either axis. This refusal must come before
            // the plain one-step test, which would otherwise accept e.g. (7,5) to (8,5).
            if(cell.point.x==7 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==7 || cell.point.y==7 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==7)
                return false;
            
            if(Mathf.Abs(newCell.point.x-cell.point.x)<=1 && Mathf.Abs(newCell.point.y-cell.point.y)<=1){
                return true;
            }
            // граничные точки
            if((cell.point.y==3 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==3) && cell.point.x<4 || (cell.point.y==4 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==4) && cell.point.x>=8){
                // Rows 3 and 8 are joined for x below 4, and rows 4 and 8 for x of 8 or more;
                // across such a pair the x step may be at most 1. Example: (2,3) to (3,8) is
                // accepted.
                if(Mathf.Abs(newCell.point.x-cell.point.x)<=1)
                    return true;
            }
            if((cell.point.x==3 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==3) && cell.point.y>=8 || (cell.point.x==4 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==4) && cell.point.y>=4){
                // The same joining along x: columns 3 and 8 when y is 8 or more, and columns 4 and
                // 8 when y is 4 or more; the y step may then be at most 1.
                if(Mathf.Abs(newCell.point.y-cell.point.y)<=1)
                    return true;
            }
            // существующие фигуры
            if(cell.point.x==4 && cell.point.y==3){
                // Six cells, (4,3), (3,3), (4,4), (8,4), (8,8) and (3,8), each get two extra
                // targets among the others. For example, (3,3) reaches (8,8) and (4,4).
                if(newCell.point.x==3 && newCell.point.y==8 || newCell.point.x==8 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==3 && cell.point.y==3){
                if(newCell.point.x==8 && newCell.point.y==8 || newCell.point.x==4 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==4 && cell.point.y==4){
                if(newCell.point.x==3 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==8){
                    return true;
                }
            }
            if(cell.point.x==8 && cell.point.y==4){
                if(newCell.point.x==4 && newCell.point.y==3 || newCell.point.x==3 && newCell.point.y==8){
                    return true;
                }
            }
            if(cell.point.x==8 && cell.point.y==8){
                if(newCell.point.x==3 && newCell.point.y==3 || newCell.point.x==4 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==3 && cell.point.y==8){
                if(newCell.point.x==4 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==4){
                    return true;
                }
            }

        }

        return false;
    }
    /// <summary>
    /// Same geometry as MoveKing, without the Rokirovka attempt, because Rokirovka calls Shah and
    /// Shah reaches this method through the two-argument Move.
    /// </summary>
    private bool MoveKing(Cell newCell,bool resolution){
        if(Data.typeGame!=TypeGame.Triple){
            if(Mathf.Abs(newCell.point.x-cell.point.x)<=1 && Mathf.Abs(newCell.point.y-cell.point.y)<=1){
                return RezultPoddavkiHod(newCell);
            }
        }else{
            
            // Same refusal and neighbour lists as the Triple branch of MoveKing; the two copies
            // must stay in step for Shah to see the same king reach.
            if(cell.point.x==7 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==7 || cell.point.y==7 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==7)
                return false;
            
            if(Mathf.Abs(newCell.point.x-cell.point.x)<=1 && Mathf.Abs(newCell.point.y-cell.point.y)<=1){
                return true;
            }
            // граничные точки
            if((cell.point.y==3 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==3) && cell.point.x<4 || (cell.point.y==4 && newCell.point.y==8 || cell.point.y==8 && newCell.point.y==4) && cell.point.x>=8){
                if(Mathf.Abs(newCell.point.x-cell.point.x)<=1)
                    return true;
            }
            if((cell.point.x==3 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==3) && cell.point.y>=8 || (cell.point.x==4 && newCell.point.x==8 || cell.point.x==8 && newCell.point.x==4) && cell.point.y>=4){
                if(Mathf.Abs(newCell.point.y-cell.point.y)<=1)
                    return true;
            }
            // существующие фигуры
            if(cell.point.x==4 && cell.point.y==3){
                if(newCell.point.x==3 && newCell.point.y==8 || newCell.point.x==8 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==3 && cell.point.y==3){
                if(newCell.point.x==8 && newCell.point.y==8 || newCell.point.x==4 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==4 && cell.point.y==4){
                if(newCell.point.x==3 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==8){
                    return true;
                }
            }
            if(cell.point.x==8 && cell.point.y==4){
                if(newCell.point.x==4 && newCell.point.y==3 || newCell.point.x==3 && newCell.point.y==8){
                    return true;
                }
            }
            if(cell.point.x==8 && cell.point.y==8){
                if(newCell.point.x==3 && newCell.point.y==3 || newCell.point.x==4 && newCell.point.y==4){
                    return true;
                }
            }
            if(cell.point.x==3 && cell.point.y==8){
                if(newCell.point.x==4 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==4){
                    return true;
                }
            }
            
        }
        
        return false;
    }

    /// <summary>
    /// Accepts the king's corner-rook move only if the king has not moved and its own cell is not
    /// reachable by an enemy. Outside Triple, the home row index is 0 for White and 7 for any other
    /// color. Target column 2 uses the corner at column 0 and checks columns 1 to 3; target 6 uses
    /// column 7 and checks columns 5 and 6. The corner figure's move flag must be false. The path
    /// checks run only when that figure is a Rook. Success sets rokirovka.
    /// </summary>
    private bool Rokirovka(Cell newCell){
        if(move || Shah(cell,this.Color))
            return false;
        
        if(Data.typeGame!=TypeGame.Triple){
            int x = 0;
            
            if(color==ColorPlayer.White)
                x = 0;
            else
                x = 7;
            
            if(newCell.point.x==x){
                if(newCell.point.y==2){
                    // A null corner fails at once, so the Type read that follows always sees a
                    // present figure.
                    if(Data.cells[x,0].figure != null){
                        if(Data.cells[x,0].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[x,0].figure.Type==TypeFigur.Rook){
                        // Example: target (0,2) for White tests (0,1), (0,2) and (0,3) for being
                        // empty and not reachable by an enemy.
                        for(int y=1;y<4;y++){
                            if(!Data.CellEmpty(new Point(x,y)) || Shah(Data.cells[x,y],this.Color)){
                                return false;
                            }
                        }
                    }
                    
                    rokirovka = true;
                    return true;
                }
                if(newCell.point.y==6){
                    if(Data.cells[x,7].figure != null){
                        if(Data.cells[x,7].figure.move) return false;
                    } else { return false; }
                    
			        if(Data.cells[x,7].figure.Type==TypeFigur.Rook){
                        for(int y=5;y<7;y++){
			                if(!Data.CellEmpty(new Point(x,y)) || Shah(Data.cells[x,y],this.Color)){
			                    return false;
			                }
			            }		
			        }
			        
			        rokirovka = true;
			        return true;
                }
            }
        }else{
            // In Triple each color uses its own edge: White on y 0 toward x 2 or 6, Black on y 7
            // toward x 10 or 5, Red on y 11 toward x 9 or 1. Each branch names its corner cell and
            // the x range that must be clear; for example, Black to 10 needs (11,7) unmoved and x
            // 9 to 10 clear.
            if(color==ColorPlayer.White && newCell.point.y==0){
                if(newCell.point.x==2){
                    if(Data.cells[0,0].figure != null){
                        if(Data.cells[0,0].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[0,0].figure.Type==TypeFigur.Rook){
                        for(int x=1;x<4;x++){
                            if(!Data.CellEmpty(new Point(x,0)) || Shah(Data.cells[x,0],this.Color)){
                                return false;
                            }
                        }
                    }
                    
                    rokirovka = true;
                    return true;
                }
                if(newCell.point.x==6){
                    if(Data.cells[7,0].figure != null){
                        if(Data.cells[7,0].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[7,0].figure.Type==TypeFigur.Rook){
                        for(int x=5;x<7;x++){
                            if(!Data.CellEmpty(new Point(x,0)) || Shah(Data.cells[x,0],this.Color)){
                                return false;
                            }
                        }       
                    }
                    
                    rokirovka = true;
                    return true;
                }
            }
            if(color==ColorPlayer.Black && newCell.point.y==7){
                if(newCell.point.x==10){
                    if(Data.cells[11,7].figure != null){
                        if(Data.cells[11,7].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[11,7].figure.Type==TypeFigur.Rook){
                        for(int x=9;x<11;x++){
                            if(!Data.CellEmpty(new Point(x,7)) || Shah(Data.cells[x,7],this.Color)){
                                return false;
                            }
                        }       
                    }
                    
                    rokirovka = true;
                    return true;
                }
                if(newCell.point.x==5){
                    if(Data.cells[7,7].figure != null){
                        if(Data.cells[7,7].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[7,7].figure.Type==TypeFigur.Rook){
                        for(int x=4;x<7;x++){
                            if(!Data.CellEmpty(new Point(x,7)) || Shah(Data.cells[x,7],this.Color)){
                                return false;
                            }
                        }       
                    }
                    
                    rokirovka = true;
                    return true;
                }
            }
            if(color==ColorPlayer.Red && newCell.point.y==11){
                if(newCell.point.x==9){
                    if(Data.cells[11,11].figure != null){
                        if(Data.cells[11,11].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[11,11].figure.Type==TypeFigur.Rook){
                        for(int x=8;x<11;x++){
                            if(!Data.CellEmpty(new Point(x,11)) || Shah(Data.cells[x,11],this.Color)){
                                return false;
                            }
                        }       
                    }
                    
                    rokirovka = true;
                    return true;
                }
                if(newCell.point.x==1){
                    if(Data.cells[0,11].figure != null){
                        if(Data.cells[0,11].figure.move) return false;
                    } else { return false; }
                    
                    if(Data.cells[0,11].figure.Type==TypeFigur.Rook){
                        for(int x=1;x<3;x++){
                            if(!Data.CellEmpty(new Point(x,11)) || Shah(Data.cells[x,11],this.Color)){
                                return false;
                            }
                        }       
                    }
                    
                    rokirovka = true;
                    return true;
                }
            }
        }

        return false;
    }

    // двойное перемещение
    private bool MoveQueen(Cell newCell){
        // Union of the rook and bishop rules: the rook rule is tried first, and the bishop rule
        // decides when it fails.
        if(MoveRook(newCell))
            return true;
        return MoveBishop(newCell);
    }

    /// <summary>
    /// Outside Triple, the path is scanned from the smaller index for |d| cells, skipping both
    /// ends, so only the cells strictly between are tested. Example: (0,3) to (0,0) visits 0, 1 and
    /// 2, skips 0, and tests 1 and 2. A clear path then goes through RezultPoddavkiHod, and a move
    /// along neither axis returns false.
    /// </summary>
    private bool MoveRook(Cell newCell){
        if(Data.typeGame!=TypeGame.Triple){

            if(cell.point.x==newCell.point.x){
                int minI = Mathf.Min(newCell.point.y,cell.point.y);
                for(int i=0;i<Mathf.Abs(newCell.point.y-cell.point.y);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x,minI+i)) && minI+i!=cell.point.y && minI+i != newCell.point.y)
                        return false;
                }
                return RezultPoddavkiHod(newCell);
            }
            
            if(cell.point.y==newCell.point.y){
                int minI = Mathf.Min(newCell.point.x,cell.point.x);
                for(int i=0;i<Mathf.Abs(cell.point.x-newCell.point.x);i++){
                    if(!Data.CellEmpty(new Point(minI+i,cell.point.y)) && minI+i!=cell.point.x && minI+i !=newCell.point.x)
                        return false;
                }
                return RezultPoddavkiHod(newCell);
            }

        }else{

            // перемещение по вертикали
            if(cell.point.x==newCell.point.x){
                // Triple vertical moves in columns x of 8 or more treat y 4 as adjoining y 8.
                // Going from below 8 to 8 or more scans down from y-1 to 4, then up from 8 to just
                // before the target. The reverse scans down from y-1 to 8, then up from 4.
                // Example: (9,6) to (9,9) tests 5, 4 and 8; (9,10) to (9,6) tests 9, 8, 4 and 5.
                int minI = Mathf.Min(newCell.point.y,cell.point.y);

                // !(zone)
                // -----
                if(cell.point.x>=8){
                    if(cell.point.y<8 && newCell.point.y>=8){
                        // переход в (zone)
                        for(int i=cell.point.y-1; i>=4; i--){
                            // выходим
                            if(!Data.CellEmpty(new Point(cell.point.x,i)) && i!=newCell.point.y){
                                return false;
                            }
                        }
                            
                        for(int i=8; i<newCell.point.y; i++){
                            // выходим
                            if(!Data.CellEmpty(new Point(cell.point.x,i)) && i!=newCell.point.y){
                                return false;
                            }
                        }

                        return true;
                    }else if(cell.point.y>=8 && newCell.point.y<8){
                        // переход из (zone)
                        for(int i=cell.point.y-1; i>=8; i--){
                            // выходим
                            if(!Data.CellEmpty(new Point(cell.point.x,i)) && i!=newCell.point.y){
                                return false;
                            }
                        }
                            
                        for(int i=4; i<newCell.point.y; i++){
                            // выходим
                            if(!Data.CellEmpty(new Point(cell.point.x,i)) && i!=newCell.point.y){
                                return false;
                            }
                        }

                        return true;
                    }

                    
                }

                // перемещение по очереди
                for(int i=0;i<Mathf.Abs(newCell.point.y-cell.point.y);i++){
                    // Generic column scan: an occupied cell strictly between the ends blocks the
                    // move. The exception is columns x below 4, where cells with y 4 to 7 are
                    // ignored when the target y is 8 or more or below 4.
                    if(!Data.CellEmpty(new Point(cell.point.x,minI+i)) && minI+i!=cell.point.y && minI+i != newCell.point.y){
                        if(!(newCell.point.y>=8 && cell.point.x<4 && minI+i>=4 && minI+i<8)){
                            if(!(newCell.point.y<4 && cell.point.x<4 && minI+i<8 && minI+i>=4)){
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            
            // перемещение по горизонтали
            if(cell.point.y==newCell.point.y){
                
                // -----
                // !(zone)
                if(cell.point.y>=4 && cell.point.y<8){
                    // Row version of the same joining for rows y 4 to 7, where x 4 adjoins x 8.
                    // Crossing into x of 8 or more scans from x-1 down to 4, then from 8 upward;
                    // the reverse scans from x-1 down to 8, then from 4 upward. Example: (6,5) to
                    // (9,5) tests 5, 4 and 8.
                    if(cell.point.x<8 && newCell.point.x>=8){
                        // переход в (zone)
                        for(int i=cell.point.x-1; i>=4; i--){
                            // выходим
                            if(!Data.CellEmpty(new Point(i,cell.point.y)) && i!=newCell.point.x){
                                return false;
                            }
                        }
                        
                        for(int i=8; i<newCell.point.x; i++){
                            // выходим
                            if(!Data.CellEmpty(new Point(i,cell.point.y)) && i!=newCell.point.x){
                                return false;
                            }
                        }

                        return true;
                    }else if(cell.point.x>=8 && newCell.point.x<8){
                        // переход из (zone)
                        for(int i=cell.point.x-1; i>=8; i--){
                            // выходим
                            if(!Data.CellEmpty(new Point(i,cell.point.y)) && i!=newCell.point.x){
                                return false;
                            }
                        }
                        
                        for(int i=4; i<newCell.point.x; i++){
                            // выходим
                            if(!Data.CellEmpty(new Point(i,cell.point.y)) && i!=newCell.point.x){
                                return false;
                            }
                        }
                        
                        return true;
                    }
                    
                    
                }



                // Generic row scan; in rows y of 8 or more, blockers with x 4 to 7 are ignored
                // when the target x is 8 or more or below 4.
                int minI = Mathf.Min(newCell.point.x,cell.point.x);
                for(int i=0;i<Mathf.Abs(cell.point.x-newCell.point.x);i++){
                    if(!Data.CellEmpty(new Point(minI+i,cell.point.y)) && minI+i!=cell.point.x && minI+i !=newCell.point.x){
                        if(!(newCell.point.x>=8 && cell.point.y>=8 && minI+i>=4 && minI+i<8)){
                            if(!(newCell.point.x<4 && cell.point.y>=8 && minI+i<8 && minI+i>=4)){
                                return false;
                            }
                        }
                    }
                }
                return true;
            }

            
        }
        return false;
    }

    /// <summary>
    /// Outside Triple, a move is diagonal only when |dx| equals |dy|. nx and ny are the step signs,
    /// and the loop tests the |dx|-1 cells strictly between. Example: (2,2) to (5,5) tests (3,3)
    /// and (4,4), then defers to RezultPoddavkiHod.
    /// </summary>
    private bool MoveBishop(Cell newCell){
        if(Data.typeGame!=TypeGame.Triple){
            
            if(Mathf.Abs(cell.point.x-newCell.point.x)!=Mathf.Abs(cell.point.y-newCell.point.y)){
                return false;
            }
            
            int nx = 1;
            int ny = 1;
            
            if(newCell.point.x<cell.point.x)
                nx = -1;
            if(newCell.point.y<cell.point.y)
                ny = -1;
            
            for(int i=0;i<(Mathf.Abs(cell.point.x-newCell.point.x)-1);i++){
                if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny))))
                    return false;
            }
            
            return RezultPoddavkiHod(newCell);

        }else{

            int ny = 1;
            int nx = 1;
            
            if(newCell.point.x<cell.point.x)
                nx = -1;
            if(newCell.point.y<cell.point.y)
                ny = -1;

            // 1-8
            if(cell.point.x<8 && cell.point.y<8 && newCell.point.x<8 && newCell.point.y<8 || cell.point.x<4 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8 || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8 || cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){
                // Start and target are in the same region: both with x and y below 8; both with x
                // below 4 and y of 8 or more; both with x and y of 8 or more; or both with x of 8
                // or more and y from 4 to 7. The plain diagonal test and path scan apply.
                if(Mathf.Abs(cell.point.x-newCell.point.x)!=Mathf.Abs(cell.point.y-newCell.point.y)){
                    return false;
                }
                
                for(int i=0;i<(Mathf.Abs(cell.point.y-newCell.point.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;
            }

            // Across regions the signs are recomputed from the remapped target, so they are reset
            // to 1 first; each branch below sets -1 only for an axis that decreases.
            ny = 1;
            nx = 1;

            // Each branch maps the target into coordinates continuous with the start and tests
            // |dx| == |dy| there. It then maps each intermediate cell back before calling
            // Data.CellEmpty. Example: (2,2) to (0,8) becomes (0,4), a two-step diagonal whose
            // middle cell (1,3) keeps y 3 because it is below 4.
            if(cell.point.x<8 && cell.point.y<4 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 4
                Point newPoint = new Point(newCell.point.x,newCell.point.y-4);

                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }

                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)>=4?cell.point.y+(i*ny+ny)+4:cell.point.y+(i*ny+ny))))
                        return false;
                }

                return true;

            }else if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x<8 && newCell.point.y<4){
                // feature 4
                Point newPoint = new Point(newCell.point.x,newCell.point.y+4);

                // Reverse of the previous branch: the target gains 4 on y, and path cells with y
                // below 8 lose 4 when mapped back.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }

                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;


                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<8?cell.point.y+(i*ny+ny)-4:cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;

            }else if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 12
                Point newPoint = new Point(newCell.point.x-4,newCell.point.y);

                // Target x minus 4 when moving from x below 4 to x of 8 or more; path cells with x
                // of 4 or more map back by adding 4.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)>=4?cell.point.x+(i*nx+nx)+4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;
            }else if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 12
                Point newPoint = new Point(newCell.point.x+4,newCell.point.y);
                
                // Reverse x remap: the target gains 4 on x, and path cells below 8 map back by
                // subtracting 4.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)<8?cell.point.x+(i*nx+nx)-4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;
            }else if(cell.point.x<4 && cell.point.y<4 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 5
                Point newPoint = new Point(newCell.point.x-4,newCell.point.y-4);

                // Both axes shift by 4, e.g. from (2,2) the target (9,9) becomes (5,5). Path cells
                // at 4 or more on an axis map back by adding 4, so (3,3) stays and (4,4) becomes
                // (8,8).
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)>=4?cell.point.x+(i*nx+nx)+4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)>=4?cell.point.y+(i*ny+ny)+4:cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;
            }else if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y<4){
                // feature 5
                Point newPoint = new Point(newCell.point.x+4,newCell.point.y+4);

                // Reverse of the previous branch on both axes: the target gains 4, and path cells
                // below 8 lose 4.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }

                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)<8?cell.point.x+(i*nx+nx)-4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<8?cell.point.y+(i*ny+ny)-4:cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;

            }else if(cell.point.x>=8 && cell.point.y>=4 && newCell.point.x>=8 && newCell.point.y>=4){
                // feature 9
                Point newPoint = new Point(newCell.point.x,11-newCell.point.y);

                // Here y is mirrored as 11 minus y. Example: from (9,4) the target (10,8) becomes
                // (10,3), a one-step diagonal with no path cells. Path cells below 8, or below 4
                // when the start y is under 8, map back through the same mirror.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }

                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;

                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<(cell.point.y>=8?8:4)?11-(cell.point.y+(i*ny+ny)):cell.point.y+(i*ny+ny))))
                        return false;
                }
                
                return true;

            }else if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 9
                Point newPoint = new Point(newCell.point.x-4,11-newCell.point.y);
                
                // Combines the x shift by 4 with the y mirror, for a start with x below 4 and y of
                // 8 or more.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;
                
                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)>=4?cell.point.x+(i*nx+nx)+4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<(cell.point.y>=8?8:4)?11-(cell.point.y+(i*ny+ny)):cell.point.y+(i*ny+ny))))
                            return false;
                }
                
                return true;
            }else if(cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 9
                Point newPoint = new Point(newCell.point.x+4,11-newCell.point.y);
                
                // Reverse of the previous branch: the target gains 4 on x and is mirrored on y.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;
                
                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)<8?cell.point.x+(i*nx+nx)-4:cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<(cell.point.y>=8?8:4)?11-(cell.point.y+(i*ny+ny)):cell.point.y+(i*ny+ny))))
                            return false;
                }
                
                return true;
            }


            
            // 11 - 14
            if(cell.point.x>=4 && cell.point.y<8 && newCell.point.x>=4 && newCell.point.y<8){
                 // feature 7
                Point newPoint = new Point(11-newCell.point.x,newCell.point.y);

                // Here x is mirrored as 11 minus x. Path cells map back through the same mirror
                // when their x is below 8 for a start at x of 8 or more, or below 4 otherwise.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;
                
                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)<(cell.point.x>=8?8:4)?11-(cell.point.x+(i*nx+nx)):cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny))))
                            return false;
                }
                
                return true;
            }else if(cell.point.x>=4 && cell.point.x<8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=8 || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=4 && newCell.point.x<8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 11
                Point newPoint = new Point(11-newCell.point.x,11-newCell.point.y);
                
                // Both axes are mirrored as 11 minus the index, between the block with x and y
                // from 4 to 7 and the block with both 8 or more.
                if(Mathf.Abs(cell.point.x-newPoint.x)!=Mathf.Abs(cell.point.y-newPoint.y)){
                    return false;
                }
                
                if(newPoint.x<cell.point.x)
                    nx = -1;
                if(newPoint.y<cell.point.y)
                    ny = -1;
                
                for(int i=0;i<(Mathf.Abs(cell.point.y-newPoint.y)-1);i++){
                    if(!Data.CellEmpty(new Point(cell.point.x+(i*nx+nx)<(cell.point.x>=8?8:4)?11-(cell.point.x+(i*nx+nx)):cell.point.x+(i*nx+nx),cell.point.y+(i*ny+ny)<(cell.point.y>=8?8:4)?11-(cell.point.y+(i*ny+ny)):cell.point.y+(i*ny+ny))))
                            return false;
                }
                
                return true;
            }
            

            
        }

        // Any pair of cells not matched above is refused.
        return false;
    }

    /// <summary>
    /// An L move, 1 by 2 or 2 by 1, with no path check; outside Triple it is filtered by
    /// RezultPoddavkiHod.
    /// </summary>
    private bool MoveKnight(Cell newCell){
        if(Data.typeGame!=TypeGame.Triple){

            if(Mathf.Abs(newCell.point.x-cell.point.x)==1 && Mathf.Abs(newCell.point.y-cell.point.y)==2){
                return RezultPoddavkiHod(newCell);
            }
            if(Mathf.Abs(newCell.point.x-cell.point.x)==2 && Mathf.Abs(newCell.point.y-cell.point.y)==1){
                return RezultPoddavkiHod(newCell);
            }

            return false;

        }else{

            // In Triple, the plain L test decides within one region. Otherwise a fixed list of
            // start and target pairs is refused, the target is remapped with region rules like the
            // bishop's, and the L test is applied to the remapped point.
            Point newPoint = newCell.point;

            // 1 - 8
            if(cell.point.x<8 && cell.point.y<8 && newCell.point.x<8 && newCell.point.y<8 
                || cell.point.x<4 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8 
                    || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8 
                    || cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){
                if(Mathf.Abs(newCell.point.x-cell.point.x)==1 && Mathf.Abs(newCell.point.y-cell.point.y)==2){
                    return true;
                }
                if(Mathf.Abs(newCell.point.x-cell.point.x)==2 && Mathf.Abs(newCell.point.y-cell.point.y)==1){
                    return true;
                }
                return false;
            }

            // граничные точки
            if(cell.point.x==4 && cell.point.y==3){
                // Refused before any remap; for example, from (4,3) neither (3,9) nor (9,4) is
                // allowed.
                if(newCell.point.x==3 && newCell.point.y==9 || newCell.point.x==9 && newCell.point.y==4){
                    return false;
                }
            }
            if(cell.point.x==3 && cell.point.y==3){
                if(newCell.point.x==9 && newCell.point.y==8 || newCell.point.x==4 && newCell.point.y==5){
                    return false;
                }
            }
            if(cell.point.x==3 && cell.point.y==8){
                if(newCell.point.x==5 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==5){
                    return false;
                }
            }
            if(cell.point.x==8 && cell.point.y==8){
                if(newCell.point.x==3 && newCell.point.y==2 || newCell.point.x==5 && newCell.point.y==4){
                    return false;
                }
            }
            if(cell.point.x==8 && cell.point.y==4){
                if(newCell.point.x==2 && newCell.point.y==8 || newCell.point.x==4 && newCell.point.y==2){
                    return false;
                }
            }
            if(cell.point.x==4 && cell.point.y==4){
                if(newCell.point.x==2 && newCell.point.y==3 || newCell.point.x==8 && newCell.point.y==9){
                    return false;
                }
            }


            // These remap ifs are not chained with else, so when several match, the last one
            // decides newPoint.
            if(cell.point.x<8 && cell.point.y<4 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 4 
                newPoint = new Point(newCell.point.x,newCell.point.y-4);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x<8 && newCell.point.y<4){
                // feature 4 
                newPoint = new Point(newCell.point.x,newCell.point.y+4);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 12
                newPoint = new Point(newCell.point.x-4,newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 12
                newPoint = new Point(newCell.point.x+4,newCell.point.y);
            }
            if(cell.point.x<4 && cell.point.y<4 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 5
                newPoint = new Point(newCell.point.x-4,newCell.point.y-4);
            }
            if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y<4){
                // feature 5
                newPoint = new Point(newCell.point.x+4,newCell.point.y+4);
            }
            if(cell.point.x>=8 && cell.point.y>=4 && newCell.point.x>=8 && newCell.point.y>=4){
                // feature 9
                newPoint = new Point(newCell.point.x,11-newCell.point.y);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 9
                newPoint = new Point(newCell.point.x-4,11-newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 9
                newPoint = new Point(newCell.point.x+4,11-newCell.point.y);
            }
            if(cell.point.x>=4 && cell.point.y<8 && newCell.point.x>=4 && newCell.point.y<8){
                // feature 7
                newPoint = new Point(11-newCell.point.x,newCell.point.y);
            }
            if(cell.point.x>=4 && cell.point.x<8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=8 || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=4 && newCell.point.x<8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 11
                newPoint = new Point(11-newCell.point.x,11-newCell.point.y);
            }

            // The L test runs only when a remap changed the point, so a cross-region target with
            // no matching rule is refused.
            if(newPoint!=newCell.point){
                if(Mathf.Abs(newPoint.x-cell.point.x)==1 && Mathf.Abs(newPoint.y-cell.point.y)==2){
                    return true;
                }
                if(Mathf.Abs(newPoint.x-cell.point.x)==2 && Mathf.Abs(newPoint.y-cell.point.y)==1){
                    return true;
                }
            }

            
        }

        return false;
    }

    private bool MovePawn(Cell newCell){
        // attack is true whenever the target cell is not empty; straight steps need it false and
        // diagonal steps need it true.
        bool attack = false;
        
        if(!Data.CellEmpty(newCell.point))
            attack = true;

        // Outside Triple, x is the advancing axis: White moves to larger x, Black to smaller. A
        // double step from x 1 (White) or x 6 (Black) needs the passed cell and the target empty,
        // and the same y.
        if(Data.typeGame!=TypeGame.Triple){
            // двойной ход
            if(color==ColorPlayer.White && cell.point.x==1 && newCell.point.x-cell.point.x==2 
               && !attack && Data.CellEmpty(new Point(cell.point.x+1,cell.point.y))
               && cell.point.y==newCell.point.y){
                return RezultPoddavkiHod(newCell);
            }
            
            if(color==ColorPlayer.Black && cell.point.x==6 && cell.point.x-newCell.point.x==2 
               && !attack && Data.CellEmpty(new Point(cell.point.x-1,cell.point.y))
               && cell.point.y==newCell.point.y){
                return RezultPoddavkiHod(newCell);
            }
            
            // Single steps: straight ahead only onto an empty cell, one column diagonally only
            // onto an occupied one.
            if(color==ColorPlayer.White){
                if(newCell.point.x-cell.point.x==1 && newCell.point.y-cell.point.y==0 && !attack){
                    return RezultPoddavkiHod(newCell);
                }
                if(newCell.point.x-cell.point.x==1){
                    if(newCell.point.y-cell.point.y==1 || newCell.point.y-cell.point.y==-1){
                        if(attack){
                            return RezultPoddavkiHod(newCell);
                        }
                    }
                }
                
                // атака на проходе
                if(newCell.point.x==5 && cell.point.x==4 && Mathf.Abs(newCell.point.y-cell.point.y)==1 && Data.cells[4,newCell.point.y].figure!=null && Data.cells[4,newCell.point.y].figure.Type==TypeFigur.Pawn
                   && Data.history.Count>0 && Data.history[Data.history.Count-1].OldCell==Data.cells[6,newCell.point.y] && Data.history[Data.history.Count-1].NewCell==Data.cells[4,newCell.point.y]){
                    // White en passant: from x 4 to x 5 diagonally, beside a pawn at (4,y) whose
                    // latest history step went from (6,y) to (4,y). The captured pawn is not on
                    // the target cell, so it is kept for Moving to remove.
                    pawnFirstJump = Data.cells[4,newCell.point.y].figure;
                    return RezultPoddavkiHod(newCell);
                }
            }
            
            if(color==ColorPlayer.Black){
                if(newCell.point.x-cell.point.x==-1 && newCell.point.y-cell.point.y==0 && !attack){
                    return RezultPoddavkiHod(newCell);
                }
                if(newCell.point.x-cell.point.x==-1){
                    if(newCell.point.y-cell.point.y==1 || newCell.point.y-cell.point.y==-1){
                        if(attack){
                            return RezultPoddavkiHod(newCell);
                        }
                    }
                }
                
                // атака на проходе
                if(newCell.point.x==2 && cell.point.x==3 && Mathf.Abs(newCell.point.y-cell.point.y)==1 && Data.cells[3,newCell.point.y].figure!=null && Data.cells[3,newCell.point.y].figure.Type==TypeFigur.Pawn
                   && Data.history.Count>0 && Data.history[Data.history.Count-1].OldCell==Data.cells[1,newCell.point.y] && Data.history[Data.history.Count-1].NewCell==Data.cells[3,newCell.point.y]){
                    // Black version: from x 3 to x 2, beside a pawn at (3,y) whose last step went
                    // from (1,y) to (3,y).
                    pawnFirstJump = Data.cells[3,newCell.point.y].figure;
                    return RezultPoddavkiHod(newCell);
                }
            }

        }else{
            // двойной ход
            if(color==ColorPlayer.White && cell.point.y==1 && newCell.point.y-cell.point.y==2 
               && !attack && Data.CellEmpty(new Point(cell.point.x,cell.point.y+1))
               && cell.point.x==newCell.point.x){
                // Triple double steps run along y: White from y 1 upward, and Black from y 6 and
                // Red from y 10 downward. Each moves by 2, with an empty passed cell and the same
                // x.
                return true;
            }
            
            if(color==ColorPlayer.Black && cell.point.y==6 && cell.point.y-newCell.point.y==2 
               && !attack && Data.CellEmpty(new Point(cell.point.x,cell.point.y-1))
               && cell.point.x==newCell.point.x){
                return true;
            }
            
            if(color==ColorPlayer.Red && cell.point.y==10 && cell.point.y-newCell.point.y==2 
               && !attack && Data.CellEmpty(new Point(cell.point.x,cell.point.y-1))
               && cell.point.x==newCell.point.x){
                return true;
            }

            // Refused row transitions for each color, checked before any remap; for example, a Red
            // pawn on y 3 or 4 never lands on y 3, 4 or 8.
            if(color==ColorPlayer.Red && (cell.point.y==4 || cell.point.y==3) && (newCell.point.y==3 || newCell.point.y==4 || newCell.point.y==8)){
                return false;
            }
            if(color==ColorPlayer.Black && (cell.point.y==8 || cell.point.y==3) && (newCell.point.y==3 || newCell.point.y==4 || newCell.point.y==8)){
                return false;
            }
            if(color==ColorPlayer.White && (cell.point.y==4 || cell.point.y==8) && (newCell.point.y==3 || newCell.point.y==4 || newCell.point.y==8)){
                return false;
            }

            Point newPoint = newCell.point;

            // 1 - 8
            if(cell.point.x<8 && cell.point.y<8 && newCell.point.x<8 && newCell.point.y<8 
                || cell.point.x<4 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8 
                    || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8 
                    || cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){

                // Same-region steps: White always goes to y+1. Black goes to y-1 while the target
                // y is below 8, and to y+1 once it is 8 or more. Red goes to y-1 when the target y
                // is 8 or more or below 4, and to y+1 otherwise.
                if(color==ColorPlayer.White){
                    if(newCell.point.y-cell.point.y==1 && newCell.point.x==cell.point.x && !attack){
                        return true;
                    }
                    if(newCell.point.y-cell.point.y==1 && Mathf.Abs(newCell.point.x-cell.point.x)==1 && attack){
                        return true;
                    }
                }
                if(color==ColorPlayer.Black){
                    if(newCell.point.y<8){
                        if(newCell.point.y-cell.point.y==-1 && newCell.point.x==cell.point.x && !attack){
                            return true;
                        }
                        if(newCell.point.y-cell.point.y==-1 && Mathf.Abs(newCell.point.x-cell.point.x)==1 && attack){
                            return true;
                        }
                    }else{
                        if(newCell.point.y-cell.point.y==1 && newCell.point.x==cell.point.x && !attack){
                            return true;
                        }
                        if(newCell.point.y-cell.point.y==1 && Mathf.Abs(newCell.point.x-cell.point.x)==1 && attack){
                            return true;
                        }
                    }
                }
                
                if(color==ColorPlayer.Red){
                    if(newCell.point.y>=8 || newCell.point.y<4){
                        if(newCell.point.y-cell.point.y==-1 && newCell.point.x==cell.point.x && !attack){
                            return true;
                        }
                        if(newCell.point.y-cell.point.y==-1 && Mathf.Abs(newCell.point.x-cell.point.x)==1 && attack){
                            return true;
                        }
                    }else{
                        if(newCell.point.y-cell.point.y==1 && newCell.point.x==cell.point.x && !attack){
                            return true;
                        }
                        if(newCell.point.y-cell.point.y==1 && Mathf.Abs(newCell.point.x-cell.point.x)==1 && attack){
                            return true;
                        }
                    }
                }

            }

            // Pawn remaps follow the knight's pattern but with their own conditions for the
            // mirrors; here too, later matches overwrite earlier ones.
            if(cell.point.x<8 && cell.point.y<4 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 4 
                newPoint = new Point(newCell.point.x,newCell.point.y-4);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x<8 && newCell.point.y<4){
                // feature 4 
                newPoint = new Point(newCell.point.x,newCell.point.y+4);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 12
                newPoint = new Point(newCell.point.x-4,newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 12
                newPoint = new Point(newCell.point.x+4,newCell.point.y);
            }
            if(cell.point.x<4 && cell.point.y<4 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 5
                newPoint = new Point(newCell.point.x-4,newCell.point.y-4);
            }
            if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x<4 && newCell.point.y<4){
                // feature 5
                newPoint = new Point(newCell.point.x+4,newCell.point.y+4);
            }
            if(cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y<8){
                // feature 9
                newPoint = new Point(newCell.point.x,11-newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=8){
                // feature 9
                newPoint = new Point(newCell.point.x,11-newCell.point.y);
            }
            if(cell.point.x<4 && cell.point.y>=8 && newCell.point.x>=8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 9
                newPoint = new Point(newCell.point.x-4,11-newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x<4 && newCell.point.y>=8){
                // feature 9
                newPoint = new Point(newCell.point.x+4,11-newCell.point.y);
            }
            if(cell.point.x>=8 && cell.point.y<8 && newCell.point.x>=4 && newCell.point.x<8){
                // feature 7
                newPoint = new Point(11-newCell.point.x,newCell.point.y);
            }
            if(cell.point.x>=4 && cell.point.x<8 && newCell.point.x>=8 && newCell.point.y<8){
                // feature 7
                newPoint = new Point(11-newCell.point.x,newCell.point.y);
            }
            if(cell.point.x>=4 && cell.point.x<8 && cell.point.y>=4 && cell.point.y<8 && newCell.point.x>=8 && newCell.point.y>=8 || cell.point.x>=8 && cell.point.y>=8 && newCell.point.x>=4 && newCell.point.x<8 && newCell.point.y>=4 && newCell.point.y<8){
                // feature 11
                newPoint = new Point(11-newCell.point.x,11-newCell.point.y);
            }
            // In remapped coordinates White still advances to y+1, while Black and Red both
            // advance to y-1.
            if(newCell.point!=newPoint){
                if(color==ColorPlayer.White){
                    if(newPoint.y-cell.point.y==1 && newPoint.x==cell.point.x && !attack){
                        return true;
                    }
                    if(newPoint.y-cell.point.y==1 && Mathf.Abs(newPoint.x-cell.point.x)==1 && attack){
                        return true;
                    }
                }
                if(color==ColorPlayer.Black){
                    if(newPoint.y-cell.point.y==-1 && newPoint.x==cell.point.x && !attack){
                        return true;
                    }
                    if(newPoint.y-cell.point.y==-1 && Mathf.Abs(newPoint.x-cell.point.x)==1 && attack){
                        return true;
                    }
                }
                
                if(color==ColorPlayer.Red){
                    if(newPoint.y-cell.point.y==-1 && newPoint.x==cell.point.x && !attack){
                        return true;
                    }
                    if(newPoint.y-cell.point.y==-1 && Mathf.Abs(newPoint.x-cell.point.x)==1 && attack){
                        return true;
                    }
                }
            }
        }
        
        return false;
    }

    #endregion

    #region Resolution
    /// <summary>
    /// Правило для поддавков
    /// </summary>
    /// <returns>
    /// true-если фигура может переместиться<br>
    /// false-фигура не может переместиться<br>
    /// </returns>
    /// <param name='newCell'>
    /// New cell.
    /// </param>
    private bool RezultPoddavkiHod(Cell newCell){
        // While Data.checkAttack is false, every geometric move passes; when it is set, only a
        // move onto a figure of another color passes. Moving sets the flag before validating: from
        // Data.CheckAttack in Poddavki, and to false in other modes.
        if(Data.checkAttack==false)
            return true;
        
        if(newCell.figure!=null && newCell.figure.Color!=this.Color)
            return true;
        
        return false;
    }
    private bool Shah(Cell cell,ColorPlayer color){
        // Reports whether any figure of a color other than color can reach cell, using the
        // two-argument Move. Poddavki always returns false. The cost grows with the number of
        // figures, and ResolutionHod runs it for each candidate move.
        if(Data.typeGame==TypeGame.Poddavki)
            return false;
        
        foreach(Figure figure in Data.figures){
            if(figure.Color!=color && figure.Move(cell,true)){
                return true;
            }
        }
        
        return false;
    }
    private bool ResolutionHod(Cell newCell){
        // Trial move: this figure and any captured enemy are relinked through the fields, not the
        // Cell setter. Shah then checks the own king's cell, and the original links are restored
        // in both outcomes. If GetKing returns this figure, its cell is already newCell, so the
        // target itself is tested. With no own king, every move passes.
        if(Data.GetKing(Color)!=null){
            Cell oldCell = Cell;
            Figure enemy = newCell.figure;
            
            // Clearing the captured figure's cell makes its Move return false at once, so it
            // cannot count as an attacker during the trial.
            if(enemy!=null)
                enemy.cell = null;

            // ход в виртуальном поле
            newCell.figure = this;
            cell = newCell;
            oldCell.figure = null;

            if(Data.GetKing(Color)!=null){
                if(Shah(Data.GetKing(Color).Cell,Color)){
                    newCell.figure = enemy;
                    oldCell.figure = this;
                    cell = oldCell;
                    
                    if(enemy!=null)
                        enemy.cell = newCell;
                    
                    return false;
                }else{
                    newCell.figure = enemy;
                    oldCell.figure = this;
                    cell = oldCell;
                    
                    if(enemy!=null)
                        enemy.cell = newCell;
                    
                    return true;
                }
            }
        }


        return true;
 
    }
	/// <summary>
	/// Возращает список ячеек в которых возможен ход
	/// </summary>
	/// <returns>
	/// List<Cell> - список ячеек в которых возможен ход
	/// </returns>
	public List<Cell> GetResolutionCell(){

        // Tries every non-null entry of Data.cells with the full Move, so rokirovka and
        // pawnFirstJump may be set as side effects. An 8 by 8 array means 64 Move calls, each with
        // its own king-safety trial.
        List<Cell> cells = new List<Cell>();
        Cell[,] map = Data.cells;
        
        Cell cell;
        
        int x,i,j;
        
        i = map.GetLength(0);
        j = map.GetLength(1);
        
        for(x=0;x<i;x++){
            for(int y=0;y<j;y++){
                    cell = map[x,y];
                    if(cell!=null && this.Move(cell)){
                        cells.Add(cell);
                    }
            }
        }
        return cells;
    }

	/// <summary>
	/// Возращает список ячеек в которых возможны атака
	/// </summary>
	/// <returns>
	/// List<Cell> - список ячеек в которых возможен атака
	/// </returns>
	public List<Cell> GetResolutionAttackCell(){
        // Same scan, but a cell is kept only if it is occupied and Data.CellOwn reports it as not
        // owned by Data.hod, the side to move, rather than by this figure's color.
        List<Cell> cells = new List<Cell>();
        Cell[,] map = Data.cells;
        
        Cell cell;
        
        int x,i,j;
        
        i = map.GetLength(0);
        j = map.GetLength(1);
        
        for(x=0;x<i;x++){
            for(int y=0;y<j;y++){
                    cell = map[x,y];
                    if(cell!=null && this.Move(cell) && cell.figure!=null && !Data.CellOwn(cell.point,Data.hod) ){
                        cells.Add(cell);
                    }
            }
        }
        return cells;
    }
    #endregion
    
    #region Gameplay
    /// <summary>
    /// Перемещает фигурку на заданную ячейку с анимацией и сменой хода
    /// </summary>
    /// <returns>
    /// Разрешение на перемещение
    /// </returns>
    /// <param name='newCell'>
    /// Новая ячейка
    /// </param>
    public bool Moving(Cell newCell){
        
        // checkAttack is fixed for the mover's color before Move, so RezultPoddavkiHod filters by
        // whether a capture is available. pawnFirstJump is cleared so that only an en passant
        // found in this validation is carried out.
        if(Data.typeGame==TypeGame.Poddavki) Data.checkAttack = Data.CheckAttack(Color); 
        else Data.checkAttack = false;

        pawnFirstJump = null;

        // On success, the history step is recorded while this.Cell is still the starting cell,
        // which is what MovePawn's en passant test reads from the last entry.
        if(this.Move(newCell)){
			// запись в историю ходов
			Data.history.Add(new HistoryStep(this.Cell,newCell,Data.hod));

            // Outside Triple the move is animated: the figure turns toward the target, its
            // timeline is queued in animationSequence, and the Idle step's UpdateState callback
            // fixes its final placement.
            if(Data.typeGame!=TypeGame.Triple){
                Data.RotateFigureToPosition(this,newCell.GetPositionFigure());

                // Capture: the victim turns toward the attacker's current cell, which has to be
                // read before this.Cell changes.
                if(newCell.figure!=null){
                    Data.RotateFigureToPosition(newCell.figure,this.Cell.obj.transform.position);

					moveDistance = Vector3.Distance(this.Cell.GetPositionFigure(),newCell.GetPositionFigure());
					if(obj.animation != null){
						if(Type != TypeFigur.Knight ){
							// Melee is chosen when there is no AttackRange clip, when
							// Random.Range(0,100) falls below 25 (25 of its 100 integer values),
							// or when the distance is under 1.5. The walk stops 1.4 units short,
							// the attack plays, and the last 1.4 is walked. For example, distance
							// 4 at speed s gives 2.6/s, the attack, then 1.4/s, and the victim
							// idles for 2.6/s.
							if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.AttackRange))==null || UnityEngine.Random.Range(0,100)<25 || moveDistance<1.5f){
												
								moveDistance = (Vector3.Distance(this.Cell.GetPositionFigure(),newCell.GetPositionFigure())-1.4f)/AnimationStep.GetSpeedMoveFigure(Type);
								newCell.figure.animationSequence.AddSequence(Data.GetNameAnimation(newCell.figure, TypeAnimation.Idle),moveDistance);
								animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Walk),moveDistance,moveDistance);
												
												// An attack clip named for this specific victim is
												// preferred over the generic one; with neither clip,
												// the walk segments still run.
												if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Attack, newCell.figure)) != null){
													animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Attack, newCell.figure));
												} else if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Attack)) != null){
													animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Attack));
												}
												
								animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Walk),1.4f /AnimationStep.GetSpeedMoveFigure(Type),1.4f/AnimationStep.GetSpeedMoveFigure(Type));
							}else{
								// Ranged attack: AttackRange plays first, then the full distance
								// is walked.
								animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.AttackRange));
								
								moveDistance = (Vector3.Distance(this.Cell.GetPositionFigure(),newCell.GetPositionFigure()))/AnimationStep.GetSpeedMoveFigure(Type);
								animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Walk),moveDistance,moveDistance);
							}
						}else{
							// Knights turn the distance into a single Attack segment timed by
							// their speed, and queue nothing if that clip is missing.
							moveDistance = moveDistance/AnimationStep.GetSpeedMoveFigure(Type);
							if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Attack)) != null){
								animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Attack),moveDistance,moveDistance);
							}
						}

					}else{
						// Without an Animation component, an unnamed segment still carries the
						// travel timing.
						moveDistance = Vector3.Distance(this.Cell.GetPositionFigure(),newCell.GetPositionFigure())/AnimationStep.GetSpeedMoveFigure(Type);
						animationSequence.AddSequence(string.Empty,moveDistance,moveDistance);
					}

                    // Death needs newCell.figure, so it runs before the Cell setter below evicts
                    // the victim. IzmenaFigure then acts on the attacker in its new cell.
                    newCell.figure.Death(this);

					this.Cell = newCell;
                    
                    IzmenaFigure();
                }else{
					// Quiet move: the timing is measured from the model's current position to the
					// target cell.
					moveDistance = Vector3.Distance(obj.transform.position,newCell.GetPositionFigure())/AnimationStep.GetSpeedMoveFigure(Type);
					animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Walk),moveDistance,moveDistance);

					this.Cell = newCell;
                }

				// The final Idle segment's UpdateState callback snaps the model to its cell and
				// resets its facing.
				animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Idle),0.001f, UpdateState);
            }else{

				// если есть фигура, то удаляем
				if(newCell.figure!=null){
					// Triple skips animation: the victim dies at once and Update places the
					// attacker.
					newCell.figure.Death(this);
				}

                this.Cell = newCell;

                Update();
            }
            
            // Runs after this.Cell is set, because RokirovkaMove reads the king's landing index.
            if(rokirovka){
                RokirovkaMove();
            }
            
            // The en passant pawn's Cell is cleared before deletion, because DeleteFigure leaves
            // the cell link alone.
            if(pawnFirstJump!=null){
                pawnFirstJump.Cell = null;
                pawnFirstJump.DeleteFigure();
            }
            
            // move feeds Rokirovka's unmoved check, and the selection is cleared before the turn
            // passes.
            move = true;
            Data.selectFigure = null;
            
            // After SwitchHod, checkAttack, shah, mat and pat all describe Data.hod, the side now
            // to move; pat is never set in Poddavki.
            Data.SwitchHod();

            if(Data.typeGame==TypeGame.Poddavki) Data.checkAttack = Data.CheckAttack(Data.hod);
            else Data.checkAttack = false;
            Data.shah = Data.Shah(Data.hod);
            Data.mat = Data.Mat(Data.hod);
            Data.pat = Data.typeGame!=TypeGame.Poddavki && Data.Pat(Data.hod);

			if(Data.mat || Data.pat){
                if(Data.typeGame!=TypeGame.Quest){

                    // Online, only the leader reports the result: 3 for pat; otherwise 1 when the
                    // leader's color differs from Data.hod, and 2 when the leader is the side to
                    // move.
                    if(Data.networking){
                        if(PhotonServer.Instance.player.Leader){
                            byte rezult = 0;

                            if(Data.pat)
                                rezult = 3;
                            else if(Data.mat)
                                rezult = PhotonServer.Instance.player.Color != Data.hod ? (byte)1 : (byte)2;

                            PhotonServer.Instance.EndGame(rezult, 1);
                        }
                    }else{
                        // Окно с сообщением, об окончании матча
                        Controls.AddMessage(Data.GetMessageBoxEndGame(Data.pat ? RezultGame.Draw : ( (Data.hod==ColorPlayer.Black) ? RezultGame.White : RezultGame.Black)));
                    }

                    // Both paths pause the game. The offline message gives Draw for pat and
                    // otherwise names the side other than Data.hod as the winner, e.g. White when
                    // Black is to move.
                    Data.state = State.Pause;
                    Data.statePause = StatePause.MatPat;
                }else{

					// In Quest, pat is a loss with its own pause state; mat is a win when the side
					// left to move is not White, and a loss otherwise.
					if(Data.pat){
						Controls.AddMessage(Data.GetMessageBoxEndGame(RezultGame.Lose));

						Data.state = State.Pause;
						Data.statePause = StatePause.QuestLose;
					}else{
						if(Data.hod != ColorPlayer.White){
							Controls.AddMessage(Data.GetMessageBoxEndGame(RezultGame.Win));
						}else{
							Controls.AddMessage(Data.GetMessageBoxEndGame(RezultGame.Lose));
						}

						Data.state = State.Pause;
						Data.statePause = StatePause.MatPat;
					}
                }
            }

			// ResolutionMove.UpdateBackLight runs after every successful move, including one that
			// ends the game.
			ResolutionMove.UpdateBackLight();

            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Перемещает фигуру на нужную ячейку, после рокировки
    /// </summary>
    private void RokirovkaMove(){
        // Moves the corner figure beside the king, using the king's landing index to pick the
        // side. Outside Triple, column 2 sends the column-0 figure to 3, and column 6 sends the
        // column-7 figure to 5. Update then snaps that figure, since no animation is queued for
        // it, and rokirovka is cleared in every case.
        if(Data.typeGame!=TypeGame.Triple){
            int x = 0;
            if(color==ColorPlayer.White) x = 0;
            else x = 7;
            
            if(this.Cell.point.y==2){
                Data.cells[x,0].figure.Cell = Data.cells[x,3];
                Data.cells[x,3].figure.Update();
            }
            if(this.Cell.point.y==6){
                Data.cells[x,7].figure.Cell = Data.cells[x,5];
                Data.cells[x,5].figure.Update();
            }
        }else{
            // Triple pairs: White x 2 moves (0,0) to (3,0) and x 6 moves (7,0) to (5,0); Black x
            // 10 moves (11,7) to (9,7) and x 5 moves (7,7) to (4,7); Red x 9 moves (11,11) to
            // (8,11) and x 1 moves (0,11) to (2,11).
            if(color==ColorPlayer.White){
                if(this.Cell.point.x==2){
                    Data.cells[0,0].figure.Cell = Data.cells[3,0];
                    Data.cells[3,0].figure.Update();
                }
                if(this.Cell.point.x==6){
                    Data.cells[7,0].figure.Cell = Data.cells[5,0];
                    Data.cells[5,0].figure.Update();
                }
            }
            
            if(color==ColorPlayer.Black){
                if(this.Cell.point.x==10){
                    Data.cells[11,7].figure.Cell = Data.cells[9,7];
                    Data.cells[9,7].figure.Update();
                }
                if(this.Cell.point.x==5){
                    Data.cells[7,7].figure.Cell = Data.cells[4,7];
                    Data.cells[4,7].figure.Update();
                }
            }
            
            if(color==ColorPlayer.Red){
                if(this.Cell.point.x==9){
                    Data.cells[11,11].figure.Cell = Data.cells[8,11];
                    Data.cells[8,11].figure.Update();
                }
                if(this.Cell.point.x==1){
                    Data.cells[0,11].figure.Cell = Data.cells[2,11];
                    Data.cells[2,11].figure.Update();
                }
            }
        }
        
        rokirovka = false;
    }
    /// <summary>
    /// Изменение цвета фигуры при атаке
    /// </summary>
    private void IzmenaFigure(){
        // In Izmena, a capturing figure that is not a king switches color: White becomes Black,
        // any other color becomes White, and the texture follows. If Data.Shah then holds for the
        // color opposite its new one, the figure is unlinked from its cell and deleted.
        if(Data.typeGame==TypeGame.Izmena && this.Type != TypeFigur.King){
            this.color = (this.Color==ColorPlayer.White) ? ColorPlayer.Black : ColorPlayer.White;
            
            if(obj.renderer!=null)
                obj.renderer.material.mainTexture = (Texture2D)Resources.Load("Texture/Figure" + color.ToString());
            
            if(Data.Shah((Color==ColorPlayer.White)?ColorPlayer.Black:ColorPlayer.White)){
                this.Cell.figure = null;
                DeleteFigure();
            }
        }
    }
    
    /// <summary>
    /// Смерть фигуры
    /// </summary>
    public void Death(Figure enemyFigure){
		// If either model lacks an Animation component, the figure is removed at once and the
		// attacker is snapped with Update, since no animation callback will run. Otherwise a death
		// clip named for this attacker is preferred, then the generic one, and DeleteFigure is
		// handed to AddSequence as the callback. With neither clip, the model is destroyed
		// immediately.
		if(obj.animation == null || enemyFigure.obj.animation==null){
			DeleteFigure();
			enemyFigure.Update();
			return;
		}	
		
		if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Death,enemyFigure)) != null || obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Death)) != null){

			if(obj.animation.GetClip(Data.GetNameAnimation(this, TypeAnimation.Death,enemyFigure)) != null){
				animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Death,enemyFigure), DeleteFigure);
			}else{
				animationSequence.AddSequence(Data.GetNameAnimation(this, TypeAnimation.Death), DeleteFigure);
			}
			
		}else{
			MonoBehaviour.Destroy(Obj);
			DeleteFigure();
		}
		
    }

    /// <summary>
    /// Удаление фигуры
    /// </summary>
    public void DeleteFigure(){
        // Destroys the model and drops the figure from Data.figures, so Shah and other scans of
        // that list stop seeing it. It does not clear the cell link; callers that need the cell
        // freed clear it first.
        MonoBehaviour.Destroy(Obj);
        Data.figures.Remove(this);
    }
    /// <summary>
    /// Callback at the end of an animated move: it snaps the model to its cell and faces it through
    /// Data.RotateFigureToPosition, using the same directions as Update.
    /// </summary>
    public void UpdateState(){
    
        obj.transform.position = cell.GetPositionFigure();
        
        if(Data.typeGame!=TypeGame.Triple){
            if(color==ColorPlayer.White)
                Data.RotateFigureToPosition(this,obj.transform.position + Vector3.forward);

            if(color==ColorPlayer.Black)
                Data.RotateFigureToPosition(this,obj.transform.position + Vector3.back);
            
        }else{
            if(color==ColorPlayer.White)
                Data.RotateFigureToPosition(this,obj.transform.position + Vector3.forward);
            
            if(color==ColorPlayer.Black)
                Data.RotateFigureToPosition(this,obj.transform.position + Vector3.back*3 + Vector3.left*5);
            
            if(color==ColorPlayer.Red)
                Data.RotateFigureToPosition(this,obj.transform.position + Vector3.back*3 + Vector3.right*5);
            
        }
    }
    #endregion
}
