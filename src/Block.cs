using UnityEngine;
using UnityEngine.UI;

public class Block : MonoBehaviour
{
    public char Value = 'A';
    /// <summary>
    /// Set by FinishDropping; GameManager.DropBlocksInColumn clears it for blocks above removed
    /// cells.
    /// </summary>
    public bool Fallen;
    /// <summary>
    /// Becomes true after the first FinishDropping and is never reset, so each block spawns the
    /// next block only once.
    /// </summary>
    private bool played;

    /// <summary>
    /// Column (0 to SCREEN_WIDTH - 1) and row (0 at the bottom) of this block's cell in
    /// GameManager.Grid.
    /// </summary>
    public int GridX;
    public int GridY;

    private float offSetY = -2f;

    GameManager gameManager;
    SpriteRenderer spriteRenderer;
    float offSetX;
    /// <summary>
    /// Where Update eases the sprite to; it equals the current position when no slide is pending.
    /// </summary>
    Vector3 targetPosition;

    /// <summary>
    /// 'A' is 65, so 'A' maps to 0 and 'C' to 2, the index into GameManager.BlockSprites.
    /// </summary>
    public int ValueAsInt
    {
        get
        {
            return this.Value - 65;
        }
    }

    /// <summary>
    /// World x of the screen's left edge at the block's depth, used as the origin of column 0.
    /// </summary>
    public float LeftBorder
    {
        get
        {
            float distance = (transform.position - Camera.main.transform.position).z;
            return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).x;
        }
    }

    public float RightBorder
    {
        get
        {
            float distance = (transform.position - Camera.main.transform.position).z;
            return Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance)).x;
        }
    }

    public float BottomBorder
    {
        get
        {
            float distance = (transform.position - Camera.main.transform.position).z;
            return Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance)).y;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        this.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();

        // Integer division: a 1080-pixel-wide screen gives 135. GameManager sets the orthographic
        // size to half the screen height, which makes one world unit equal one pixel.
        this.transform.localScale = new Vector3((Screen.width / 8), (Screen.width / 8), 1);

        this.GridX = 0;
        this.GridY = Globals.TOP_OF_SCREEN;
        // The spawn cell is column SCREEN_WIDTH / 2, which is 3 with the default width of 6.
        this.MoveToGridLoc(Globals.SCREEN_WIDTH / 2, Globals.TOP_OF_SCREEN, true);

        // Every block, landed or not, keeps calling DropDown once a second, so blocks left above a
        // cleared cell sink one row per second.
        this.InvokeRepeating("DropDown", 1, 1);

        this.targetPosition = this.transform.position;
    }

    /// <summary>
    /// GameManager calls this right after Instantiate, before Start has run, so it looks up the
    /// GameManager itself instead of using the cached field.
    /// </summary>
    public void SetValue(char value)
    {
        this.Value = value;

        this.gameObject.GetComponent<SpriteRenderer>().sprite = GameObject.Find("Game Manager").GetComponent<GameManager>().BlockSprites[this.ValueAsInt];
    }

    public void DropDown()
    {
        if(this.gameManager.Dead || this.gameManager.Paused)
        {
            return;
        }

        // Steps down only while a row exists below and its cell is empty; MoveToGridLoc checks the
        // target again.
        if (this.GridY > 0 && this.gameManager.Grid[this.GridX, this.GridY - 1] == null)
        {
            this.MoveToGridLoc(this.GridX, this.GridY - 1, true);
        }
        else
        {
            // A block that cannot leave the top row lands there.
            if(!this.Fallen && this.GridY == Globals.TOP_OF_SCREEN)
            {
                this.FinishDropping();
            }
        }
    }

    void Update()
    {
        bool isDropping = false;

        // Lerp with t = deltaTime * DROP_SPEED, about 0.17 at 60 fps, covers roughly a sixth of
        // the remaining gap each frame. Unity's approximate Vector3 equality ends the easing.
        if(this.targetPosition != this.transform.position)
        {
            isDropping = true;
            this.transform.position = Vector3.Lerp(this.transform.position, this.targetPosition, Time.deltaTime * Globals.DROP_SPEED);
        }

        if(this.gameManager.Dead || this.gameManager.Paused)
        {
            return;
        }

        if(!this.Fallen && !this.played)
        {
            // Lands on the bottom row or on top of a stack. FindStackHeightAt returns the first
            // empty row, so with blocks at rows 0 and 1 and this one at row 2 it returns 3, and 2
            // + 1 <= 3 holds. Waiting for !isDropping lets the slide finish first.
            if ((this.GridY <= Globals.BOTTOM_OF_SCREEN || this.GridY + 1 <= this.gameManager.FindStackHeightAt(this.GridX)))
            {
                if(!isDropping)
                {
                    this.FinishDropping();
                }
            }
        }
    }

    /// <summary>
    /// Targets the first empty row of its column with an animated move, then lands after 0.4 s. If
    /// Update also triggers a landing, the played flag keeps a second block from being spawned.
    /// </summary>
    public void DropToBottom()
    {
        this.MoveToGridLoc(this.GridX, this.gameManager.FindStackHeightAt(this.GridX), false);
        this.Invoke("FinishDropping", 0.4f);
    }

    public void MoveLeft()
    {
        if(this.GridX > 0)
        {
            this.MoveToGridLoc(this.GridX - 1, this.GridY, true);
        }
    }

    public void MoveRight()
    {
        if (this.GridX < Globals.SCREEN_WIDTH - 1)
        {
            this.MoveToGridLoc(this.GridX + 1, this.GridY, true);
        }
    }

    void FinishDropping()
    {
        this.Fallen = true;
        this.Invoke("CheckLines", 0.1f);
        
		if(!this.played)
        {
            this.gameManager.SpawnBlock();
        }

        GameObject.Find("Sound - Rest").GetComponent<AudioSource>().Play();
        this.played = true;
    }

    void CheckLines()
    {
        this.gameManager.CheckLines(new Vector2(this.GridX, this.GridY), this.Value);
    }

    /// <summary>
    /// Moves only when the target column's stack height is at or below y and the cell is free; a
    /// column filled up to row 4 rejects a move into row 3. The old cell is cleared before the new
    /// one is claimed. Any exception, such as an out-of-range index, is only logged.
    /// </summary>
    void MoveToGridLoc(int x, int y, bool instant)
    {
        try
        {
            if (this.gameManager.FindStackHeightAt(x) <= y && this.gameManager.Grid[x, y] == null)
            {
                this.gameManager.Grid[this.GridX, this.GridY] = null;
                this.GridX = x;
                this.GridY = y;

                Vector3 bottomPos = GameObject.Find("Guide Block Bottom").GetComponent<RectTransform>().position;

                float bottomGridY = bottomPos.y;
                // x = (GridX + 0.1) * sprite width + left screen edge; y = the bottom guide's y
                // plus one sprite height per row.
                Vector3 pos = new Vector2((this.GridX + 0.1f) * this.spriteRenderer.bounds.size.x + this.LeftBorder, bottomGridY + this.GridY * this.spriteRenderer.bounds.size.y);

                // Positions above the top guide are pinned 25 units below it.
                if (pos.y > GameObject.Find("Guide Block Top").GetComponent<RectTransform>().position.y)
                {
                    pos = new Vector2(pos.x, GameObject.Find("Guide Block Top").GetComponent<RectTransform>().position.y - 25f);
                }

                // An instant move sets both position and target; otherwise only the target changes
                // and Update animates the slide.
                if (instant)
                {
                    this.transform.position = pos;
                    this.targetPosition = this.transform.position;
                }
                else
                {
                    this.targetPosition = pos;
                }

                this.gameManager.Grid[this.GridX, this.GridY] = this.gameObject;
            }
        }
        catch(System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Snaps to the target so the removal effect spawns where the block rests.
    /// </summary>
    public void JumpToTargetPosition()
    {
        this.transform.position = targetPosition;
    }
}
