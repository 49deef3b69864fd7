/*
 * Runs the game board. It owns the Grid of block objects, indexed [column, row] with row 0 at the
 * bottom, spawns blocks from a three-letter queue, relays keyboard and button input to the current
 * block, and scores lines. A landed Block calls SpawnBlock and later CheckLines. CheckLines finds
 * matching runs in that row and column and adds score, then RemoveBlocks destroys those blocks and
 * frees their cells. The game ends when the spawn cell is still occupied at spawn time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public GameObject BlockPrefab;
    public GameObject BlockAnimationPrefab;
    public Sprite[] BlockSprites;
    public Sprite[] AltBlockSprites;

    /// <summary>
    /// Holds the GameObject of each placed block. Block.MoveToGridLoc writes it; removal and Hold
    /// clear it.
    /// </summary>
    public GameObject[,] Grid = new GameObject[Globals.SCREEN_WIDTH, Globals.GetGridHeight()];
    /// <summary>
    /// Upcoming block letters: index 0 spawns next, and all three are shown in Previews.
    /// </summary>
    char[] nextChars = new char[3];

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so lastChar + 1 yields 'A' through 'G',
    /// seven values matching sprite indices 0 to 6.
    /// </summary>
    char lastChar = 'G';

    /// <summary>
    /// Shortest matching run that counts as a line.
    /// </summary>
    int minimum = 3;

    public bool Dead;
    public bool BlocksDropping;
    public bool Paused;

    public Preview[] Previews;
    public HoldButton HoldButton;
    /// <summary>
    /// EMPTY_BLOCK marks that nothing is held.
    /// </summary>
    char hold = Globals.EMPTY_BLOCK;

    /// <summary>
    /// Time of the last accepted Drop, used for the 500 ms throttle.
    /// </summary>
    System.DateTime lastDrop = System.DateTime.Now;

    public int Score;

    Block currentBlock;

    void Start()
    {
        if(PlayerPrefs.GetInt("AltGems") == 1)
        {
            this.BlockSprites = this.AltBlockSprites;
        }

        AudioListener.pause = PlayerPrefs.GetInt("MuteAudio") == 1;

        // Setting the size to half the screen height in world units makes one world unit equal one
        // pixel, which the pixel-based block scale relies on.
        Camera.main.orthographicSize = Screen.height / 2;

        this.Grid = new GameObject[Globals.SCREEN_WIDTH, Globals.GetGridHeight()];
        for (int x = 0; x < Globals.SCREEN_WIDTH; x++)
        {
            for (int y = 0; y < Globals.GetGridHeight(); y++)
            {
                this.Grid[x, y] = null;
            }
        }

        this.nextChars[0] = (char)Random.Range((int)'A', lastChar + 1);
        this.nextChars[1] = (char)Random.Range((int)'A', lastChar + 1);
        this.nextChars[2] = (char)Random.Range((int)'A', lastChar + 1);

        this.Invoke("SpawnBlock", 0.1f);
        
    }

    /// <summary>
    /// Spawns the head of the queue and advances the queue.
    /// </summary>
    public void SpawnBlock()
    {
        this.SpawnBlock(this.nextChars[0], true);
    }

    public void SpawnBlock(char value, bool getNextChars)
    {
        // The spawn cell is column SCREEN_WIDTH / 2 of the top row, where Block.Start places each
        // new block; if that cell is still taken, the game ends.
        if(this.Grid[Globals.SCREEN_WIDTH / 2, Globals.TOP_OF_SCREEN] != null)
        {
            this.Die();
            return;
        }

        // SetValue runs here, before the new block's Start, which then claims its grid cell.
        GameObject bObject = Instantiate(this.BlockPrefab, this.transform.position, Quaternion.identity) as GameObject;
        bObject.GetComponent<Block>().SetValue(value);
        this.currentBlock = bObject.GetComponent<Block>();


        if(getNextChars)
        {
            this.GetNextChars();
        }
    }

    /// <summary>
    /// Shifts the queue by one, draws a fresh letter for the back and refreshes all three previews.
    /// </summary>
    void GetNextChars()
    {
        this.nextChars[0] = this.nextChars[1];
        this.nextChars[1] = this.nextChars[2];
        this.nextChars[2] = (char)Random.Range((int)'A', lastChar + 1);

        this.Previews[0].SetValue(this.nextChars[0]);
        this.Previews[1].SetValue(this.nextChars[1]);
        this.Previews[2].SetValue(this.nextChars[2]);
    }

    public void Die()
    {
        Debug.Log("DEAD!!!!!!!!!!!!!!!");
        this.Dead = true;
        GameObject.Find("UI Manager").GetComponent<UIManager>().GameOver();
    }

    /// <summary>
    /// Returns the first empty row scanning up from row 0, e.g. 2 when rows 0 and 1 are filled; a
    /// full column returns 0.
    /// </summary>
    public int FindStackHeightAt(int x)
    {
        for (int y = 0; y < Globals.GetGridHeight(); y++)
        {
            if(this.Grid[x, y] == null)
            {
                return y;
            }
        }

        return 0;
    }

    void Update()
    {
        if(this.Dead)
        {
            return;
        }

        // Actions fire on key release.
        if(Input.GetKeyUp(KeyCode.A))
        {
            this.MoveLeft();
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            this.MoveRight();
        }

        if(Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.S))
        {
            this.Drop();
        }
    }

    /// <summary>
    /// Horizontal matches count double: a row run of 3 and a column run of 4 add 3 * 2 + 4 = 10.
    /// When both runs include the landed cell, that block is in both lists and is counted in each.
    /// </summary>
    public void CheckLines(Vector2 loc, char value)
    {
        int scoreToAdd = 0;

        List<GameObject> horizontalBlocks = this.CheckHorizontal(loc, value);

        scoreToAdd += horizontalBlocks.Count * 2;

        List<GameObject> verticalBlocks = this.CheckVertical(loc, value);

        scoreToAdd += verticalBlocks.Count;

        horizontalBlocks.AddRange(verticalBlocks);

        this.UpdateScore(scoreToAdd);

        this.RemoveBlocks(horizontalBlocks);
    }

    public void UpdateScore(int scoreToAdd)
    {
        this.Score += scoreToAdd;
        GameObject.Find("Label Score").GetComponent<Text>().text = this.Score.ToString();

        if(this.Score > PlayerPrefs.GetInt("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", this.Score);
        }
    }

    /// <summary>
    /// Scans row loc.y left to right and returns the first run of at least minimum consecutive
    /// cells holding value. A shorter run is discarded at a mismatch or gap; a long enough run
    /// stops the scan there. For A A B A A A with value A, the pair is dropped at B and the final
    /// three are returned. The run need not include column loc.x.
    /// </summary>
    List<GameObject> CheckHorizontal(Vector2 loc, char value)
    {
        List<GameObject> overMinimum = new List<GameObject>();

        int lineCount = 0;

        for (int x = 0; x < Globals.SCREEN_WIDTH; x++)
        {
            GameObject cell = this.Grid[x, (int)loc.y];

            if (cell != null)
            {
                if (cell.GetComponent<Block>().Value == value)
                {
                    lineCount++;
                    overMinimum.Add(cell);
                }
                else
                {
                    if (lineCount < this.minimum)
                    {
                        lineCount = 0;
                        overMinimum = new List<GameObject>();
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                if (lineCount < this.minimum)
                {
                    lineCount = 0;
                    overMinimum = new List<GameObject>();
                }
                else
                {
                    break;
                }
            }
        }

        if (lineCount >= this.minimum)
        {
            Debug.Log("FOUND!!!!");
            GameObject.Find("Sound - Line").GetComponent<AudioSource>().Play();
            return overMinimum;
        }

        return new List<GameObject>();
    }

    /// <summary>
    /// Scans column loc.x upward from row 0 and stops at the first empty cell either way, so only
    /// the contiguous stack is checked. For A B B B with value B, the A is dropped and the three
    /// B's are returned.
    /// </summary>
    List<GameObject> CheckVertical(Vector2 loc, char value)
    {
        List<GameObject> overMinimum = new List<GameObject>();

        int lineCount = 0;

        for (int y = 0; y < Globals.GetGridHeight(); y++)
        {
            GameObject cell = this.Grid[(int)loc.x, y];

            if (cell != null)
            {
                if (cell.GetComponent<Block>().Value == value)
                {
                    lineCount++;
                    overMinimum.Add(cell);
                }
                else
                {
                    if (lineCount < this.minimum)
                    {
                        lineCount = 0;
                        overMinimum = new List<GameObject>();
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                if (lineCount < this.minimum)
                {
                    lineCount = 0;
                    overMinimum = new List<GameObject>();
                }
                break;
            }
        }

        if (lineCount >= this.minimum)
        {
            Debug.Log("FOUND!!!!");
            GameObject.Find("Sound - Line").GetComponent<AudioSource>().Play();
            return overMinimum;
        }

        return new List<GameObject>();
    }

    /// <summary>
    /// For each block: snap it into place, free its cell, remember the cell above it, spawn a fade
    /// effect with its letter at its position, and destroy it. Null entries are skipped.
    /// </summary>
    private void RemoveBlocks(List<GameObject> blocksToRemove)
    {
        List<Vector2> locations = new List<Vector2>();

        foreach (GameObject block in blocksToRemove)
        {
            if (block == null)
            {
                continue;
            }

            Block blockComponent = block.GetComponent<Block>();
            blockComponent.JumpToTargetPosition();
            this.Grid[blockComponent.GridX, blockComponent.GridY] = null;
            locations.Add(new Vector2(blockComponent.GridX, blockComponent.GridY + 1));

            GameObject fxObject = Instantiate(this.BlockAnimationPrefab, block.transform.position, Quaternion.identity) as GameObject;
            fxObject.GetComponent<BlockAnimation>().SetValue(block.GetComponent<Block>().Value);

            Destroy(block);
        }

        // Every block from each remembered cell upward is then marked unfallen; their own DropDown
        // timers move them into the freed cells.
        if (locations.Count > 0)
        {
            this.BlocksDropping = true;

            foreach (Vector2 loc in locations)
            {
                this.DropBlocksInColumn((int)loc.x, (int)loc.y);
            }
        }
    }

    private void DropBlocksInColumn(int columnX, int startY)
    {
        for (int y = startY; y < Globals.GetGridHeight(); y++)
        {
            GameObject g = this.Grid[columnX, y];
            if (g != null)
            {
                g.GetComponent<Block>().Fallen = false;
            }
        }

        this.BlocksDropping = false;
    }

    /// <summary>
    /// Ignored while dead, paused or while blocks are being removed.
    /// </summary>
    public void MoveLeft()
    {
        if(this.Dead || this.BlocksDropping || this.Paused)
        {
            return;
        }

        this.currentBlock.MoveLeft();
        GameObject.Find("Sound - Move").GetComponent<AudioSource>().Play();
    }

    public void MoveRight()
    {
        if (this.Dead || this.BlocksDropping || this.Paused)
        {
            return;
        }

        this.currentBlock.MoveRight();
        GameObject.Find("Sound - Move").GetComponent<AudioSource>().Play();
    }

    public void Drop()
    {
        if (this.Dead || this.BlocksDropping || this.Paused)
        {
            return;
        }

        // Throttle: a second drop 300 ms after the last is ignored, and only accepted drops reset
        // the timer.
        if ((System.DateTime.Now - this.lastDrop).TotalMilliseconds > 500)
        {
            this.lastDrop = System.DateTime.Now;
            this.currentBlock.DropToBottom();
        }
    }

    /// <summary>
    /// Swaps the current block for the held letter; if both letters match, nothing happens. With an
    /// empty hold, the current letter is stored and the next queued block spawns, advancing the
    /// queue. Otherwise the held letter spawns without touching the queue.
    /// </summary>
    public void Hold()
    {
        if (this.hold == this.currentBlock.Value)
        {
            return;
        }

        char newHold = this.hold;

        this.hold = this.currentBlock.Value;
        this.KillBlock(this.currentBlock);

        if (newHold == Globals.EMPTY_BLOCK)
        {
            this.SpawnBlock();
        }
        else
        {
            this.SpawnBlock(newHold, false);
        }

        this.HoldButton.SetValue(this.hold);
    }

    /// <summary>
    /// Frees the cell first, so the spawn check and stack heights no longer see the block.
    /// </summary>
    void KillBlock(Block block)
    {
        this.Grid[block.GridX, block.GridY] = null;
        Destroy(block.gameObject);
    }
}
