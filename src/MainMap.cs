/*
 * Runs a tile-matching board. It sizes a grid of cells to the screen, then either deals typed
 * tiles into it or restores a saved layout from PlayerPrefs. It removes a selected pair of
 * same-type tiles when a route of at most three straight segments through empty cells joins them.
 * Tiles live in itemMap, a grid padded by an empty ring so routes can pass outside the board;
 * checkExist marks cells that still hold a live tile, and managerItem groups tiles by type for the
 * move search. A polling coroutine hands each selected pair to TimDuongDi, which draws the route
 * through DrawLine and starts DeleteItem; DeleteItem scores the match, shifts the remaining tiles
 * by the level's pattern and calls checkAndResetMap. That step saves the board when some pair can
 * still be joined, reshuffles it when none can, and starts the next level once the board is empty.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMap : MonoBehaviour
{
    private bool TonTaiDuongDi = true;

    /// <summary>
    /// Screen width divided by height. A 1920 by 1080 screen gives about 1.778, above the 1.7677778
    /// limit used in Start, so such a screen gets 8 rows.
    /// </summary>
    public float TyLeManHinh;

    // khai báo số hàng,cột của map
    public int COL; //số cột
    /// <summary>
    /// ROW and COL count only the playable cells. The grid arrays add one empty cell on each side,
    /// so tile coordinates run from 1 to COL and from 1 to ROW.
    /// </summary>
    public int ROW; //số hành
    /// <summary>
    /// World-space height of one cell, set in Start from the camera's orthographic size so that ROW
    /// cells plus margins fill the view height.
    /// </summary>
    public float CELL_HIGHT;
    /// <summary>
    /// Width of one cell: the cell height scaled by the item sprite's width-to-height ratio, so
    /// tiles keep the sprite's proportions.
    /// </summary>
    public float CELL_WIDTH;
    /// <summary>
    /// Prefab loaded from Resources in Start and cloned once per grid cell, border cells included.
    /// </summary>
    public Object item; // item xuất hiện trên map
    /// <summary>
    /// Board grid indexed [column][row], sized (COL + 2) by (ROW + 2). Column 1 sits at the right
    /// of the view and row 1 at the top, and larger indexes move left and down. The outer ring is
    /// destroyed after dealing, and cleared cells hold destroyed objects or null. Route checks
    /// treat any entry equal to null as open, which for destroyed objects relies on Unity's
    /// overloaded null comparison.
    /// </summary>
    public GameObject[][] itemMap;
    /// <summary>
    /// Tiles grouped by type: managerItem[t] holds up to six tiles of type t + 1, and typeItem[t]
    /// tells how many slots are in use. Matched tiles are not removed from here; the move search
    /// skips them through their null state or their checkExist cell.
    /// </summary>
    public GameObject[][] managerItem;
    //biến chọn 1 item làm mốc khi di chuột vào
    public GameObject selectOne;
    //biến chọn 1 item làm mốc khi di đến
    public GameObject selectTwo;
    //khai báo số lượng loại item
    public int typeItemCount; //số lượng item
    //kiểm tra 2 item đã xóa hết chưa
    private bool checkComp;
    /// <summary>
    /// True for a cell that holds a live tile. It is cleared as soon as a pair is matched, before
    /// the tiles are destroyed, so the shift patterns and the move search already treat those cells
    /// as empty.
    /// </summary>
    private bool[][] checkExist;
    //khai báo mảng typeItem
    public int[] typeItem;
    //khai báo biến line
    private LineRenderer line;

    //khai báo số level
    public int level;
    /// <summary>
    /// Chooses how TimDuongDi behaves. When false, it returns at the first route found. When true,
    /// it keeps the shortest route, draws it and resets this flag to false. FixUpdate and pressHint
    /// set it to true before searching.
    /// </summary>
    private bool checkDeleteItem;
    //khai báo tọa độ cho Map1
    public Vector3 itemTopRight;

    /// <summary>
    /// Set by pressHint and cleared by DeleteHint.
    /// </summary>
    public bool hintPress;

    /// <summary>
    /// Screen diagonal in inches, computed in Start from the pixel size and Screen.dpi. A value
    /// above 6 allows the 10-row layout.
    /// </summary>
    public float diagonalScreenInch;

    /// <summary>
    /// Found in Start with FindObjectOfType. It receives each route segment through
    /// createLine2Ponit and is given the level through createLevel.
    /// </summary>
    public DrawLine drawline;

    /// <summary>
    /// failAudio plays from FixUpdate on a failed match and trueAudio on a successful one, but only
    /// while the sound preference is 1.
    /// </summary>
    public AudioSource failAudio;
    public AudioSource trueAudio;

    /// <summary>
    /// Sets the board up in this order: ad flags, screen metrics, cell size and grid shape, level
    /// choice from saved state, tile type counts, then the padded grid of tile clones. Dealing then
    /// runs in setLocationItem, while FixUpdate and checkAds keep polling.
    /// </summary>
    void Start()
    {
        // Requests an interstitial only when AdsControllerNew reports that none has been requested
        // yet.
        if (!AdsControllerNew.IsRequestInterstitial)
        {
            AdsControllerNew.RequestInterstitialAds();
        }

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        AdsControllerNew.IsButtonClick = true;

        // Hides the banner for the board screen; Update hides it again on any frame it shows up.
        AdsControllerNew.HideBannerAds();
        AdsControllerNew.IsBannerHideWhenShow = true;

        AdsControllerNew.IsInterstitialHideWhenShow = false;
        // Resets the stored interstitialopenned value to 0 and writes prefs to disk at once.
        PlayerPrefs.SetInt("interstitialopenned", 0);
        PlayerPrefs.Save();

        drawline = FindObjectOfType<DrawLine>();

        // Diagonal in pixels divided by dots per inch. Example: 1920 by 1080 at 400 dpi gives
        // about 2203 / 400 = 5.5 inches, which is too small for 10 rows.
        diagonalScreenInch = Mathf.Sqrt((Screen.width * Screen.width + Screen.height * Screen.height)) / Screen.dpi;

        checkDeleteItem = false;
        level = 0;

        selectOne = null;
        selectTwo = null;

        // Prefab named item under Resources; each cell gets a clone of it.
        item = Resources.Load("item") as GameObject;

        // Multiplying by 1.0f makes the division a float one; integer width over height would drop
        // the fraction.
        TyLeManHinh = Screen.width * 1.0f / Screen.height;

        // Lay do dai rong cua 1 frame
        Sprite rd = Resources.Load("Images/item0/1", typeof(Sprite)) as Sprite;
        // lay kich thuoc cua frame => tu do su ly so dong so cot sao cho khi tang so hang,cot thi ow giua man hinh
        if (diagonalScreenInch > 6f && TyLeManHinh < 1.7677778f)
        {
            // Ten rows are used only for screens over 6 inches whose aspect ratio is under
            // 1.7677778, which is slightly narrower than 16:9.
            ROW = 10;
        }
        else {
            ROW = 8;
        }


        // Cell height is the view height (2 × orthographic size) minus a margin of 0.8 ×
        // orthographicSize / 6.21, split over ROW rows. Example: an orthographic size of 6.21 and
        // ROW 8 give (12.42 − 0.8) / 8 = 1.4525 units.
        CELL_HIGHT = (Camera.main.orthographicSize * 2 - 4 * 0.2f * (Camera.main.orthographicSize / 6.21f)) / ROW;

        // Example: with a square sprite the width equals the height, 1.4525.
        CELL_WIDTH = CELL_HIGHT * rd.bounds.size.x / rd.bounds.size.y;

        // Columns are the view width (2 × size × aspect) minus two margins, divided by the cell
        // width and truncated. Example: size 6.21, aspect 1.7777778 and cell width 1.4525 give
        // (22.08 − 2 − 0.4) / 1.4525 ≈ 13.55, so COL = 13.
        COL = (int)((Camera.main.orthographicSize * TyLeManHinh * 2 - 2 * (TyLeManHinh / (1.7777778f)) - 2 * 0.2f * Camera.main.orthographicSize / 6.21f) / CELL_WIDTH);

        // Falls back to 8 rows when 10 rows would give an odd column count or more than 140 cells.
        // This keeps ROW × COL a multiple of 4, which typeItemCount below depends on: 8 × COL
        // always is a multiple of 4, and 10 × COL is one only when COL is even.
        if ((ROW == 10 && COL % 2 == 1) || COL * ROW > 140)
        {
            ROW = 8;
            CELL_HIGHT = (Camera.main.orthographicSize * 2 - 4 * 0.2f * (Camera.main.orthographicSize / 6.21f)) / ROW;

            CELL_WIDTH = CELL_HIGHT * rd.bounds.size.x / rd.bounds.size.y;

            COL = (int)((Camera.main.orthographicSize * TyLeManHinh * 2 - 2 * (TyLeManHinh / (1.7777778f)) - 2 * 0.2f * Camera.main.orthographicSize / 6.21f) / CELL_WIDTH);
        }

        // Resumes the saved level only if the saved grid shape matches this screen's ROW and COL
        // and StartGame is nonzero. Otherwise StartGame and the score are reset to 0 and play
        // starts at level 0.
        if (PlayerPrefs.GetInt("ROW", 0) == ROW && PlayerPrefs.GetInt("COL", 0) == COL  && PlayerPrefs.GetInt("StartGame") != 0)
        {
            level = PlayerPrefs.GetInt("Level", 0);
            drawline.createLevel(level);
        }
        else
        {
            PlayerPrefs.SetInt("StartGame", 0);
            PlayerPrefs.SetInt("CurrentScore", 0);
            PlayerPrefs.Save();
            drawline.createLevel(level);
        }

        // level / 9 counts completed rounds of nine shift patterns. From the third round on (level
        // 18 and up), the speedTime base rises from 0.00108 to 0.0012. Both bases are scaled by
        // 120 / cells, so a 104-cell board gets 0.00108 × 120 / 104 ≈ 0.00125.
        if (level / 9 >= 2)
        {
            FindObjectOfType<LineFireController>().speedTime = 0.0012f * (120f / (ROW * COL));
        }
        else
        {
            FindObjectOfType<LineFireController>().speedTime = 0.00108f * (120f / (ROW * COL));
        }

        int size = 0;
        // During the first nine levels, eight types get six tiles instead of four, so fewer
        // distinct types are used.
        if (level / 9 == 0)
        {
            size = 4 * 2;
        }
        else
        {
            size = 0;
        }

        int[] rand = new int[size];
        // Example: 104 cells in the first round give 104 / 4 − 8 / 2 = 22 types. Of these, 8 have
        // six tiles and 14 have four, so 8 × 6 + 14 × 4 = 104 tiles, which fills the board
        // exactly.
        typeItemCount = COL * ROW / 4 - size / 2;
        typeItem = new int[typeItemCount];
        managerItem = new GameObject[typeItemCount][];

        // Draws size distinct type indexes for the six-tile types. On a repeat it draws again and
        // sets j to −1, so the loop restarts at 0 and checks the new value against every earlier
        // pick. It can finish only when typeItemCount is at least size.
        for (int i = 0; i < size; i++)
        {
            int rd1 = Random.Range(0, typeItemCount);
            for (int j = 0; j < i; j++)
            {
                if (rand[j] == rd1)
                {
                    rd1 = Random.Range(0, typeItemCount);
                    j = -1;
                }
            }
            rand[i] = rd1;
        }

        // typeItem starts as the number of tiles still to deal for each type. setLocationItem
        // counts these down while dealing and then rebuilds them as tile counts.
        for (int i = 0; i < typeItemCount; i++)
        {
            bool check = false;
            for (int j = 0; j < size; j++)
            {
                if (i == rand[j])
                {
                    check = true;
                }
            }

            // Six slots fit the largest count a type can have.
            managerItem[i] = new GameObject[6];
            if (check == true)
            {
                // Types drawn above get six tiles; all others get four.
                typeItem[i] = 6;
            }
            else
            {
                typeItem[i] = 4;
            }
        }

        // The +2 adds an empty border column on each side, and a border row on each side below, so
        // routes can run around the outside of the playable board.
        itemMap = new GameObject[COL + 2][];
        checkExist = new bool[COL + 2][]; // Chú ý đoạn "+2"


        // World position of cell (1, 1), the top-right cell: half a cell in from the view's right
        // and top edges, less a margin of 0.4 × orthographicSize / 6.21. findPosition and findItem
        // both measure from here.
        itemTopRight = new Vector3(Camera.main.orthographicSize * TyLeManHinh - CELL_WIDTH / 2 - 4 * 0.1f * (Camera.main.orthographicSize / 6.21f), Camera.main.orthographicSize - CELL_HIGHT / 2 - 4 * 0.1f * (Camera.main.orthographicSize / 6.21f), 0);



        for (int i = 0; i < COL + 2; i++)
        {
            itemMap[i] = new GameObject[ROW + 2];
            checkExist[i] = new bool[ROW + 2];
            for (int j = 0; j < ROW + 2; j++)
            {

                checkExist[i][j] = false;


                // Every cell, border included, gets a clone at its findPosition point;
                // setLocationItem destroys the border clones after a short wait.
                itemMap[i][j] = Instantiate(item, new Vector3(itemTopRight.x - CELL_WIDTH * (i - 1), itemTopRight.y - CELL_HIGHT * (j - 1), 0), transform.rotation) as GameObject;


            }
        }

        // setLocationItem deals or restores the tiles. FixUpdate resolves selections about 30
        // times a second. checkAds retries failed ad loads every 20 seconds.
        StartCoroutine(setLocationItem());

        StartCoroutine(FixUpdate());

        StartCoroutine(checkAds());
    }

    void Update1()
    {

        // A tap on an empty spot does nothing. Tapping the selected tile again deselects it, and
        // tapping another tile makes it selectTwo, which the block below resolves as a match or a
        // miss.
        if (Input.GetMouseButtonDown(0))
        {
            // Converts the screen point to a world point; z is zeroed so findItem measures in the
            // board plane.
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            touchPos.z = 0;
            GameObject t = findItem(touchPos);
            if (t != null)
            {
                if (selectOne == null)
                {
                    selectOne = t;
                    t.GetComponent<ItemController>().setOnTouchDown();
                }
                else if (selectOne == t)
                {
                    t.GetComponent<ItemController>().setOnTouchUp();
                    selectOne = null;
                }
                else
                {
                    selectTwo = t;
                    t.GetComponent<ItemController>().setOnTouchDown();
                }
            }
        }

        // Resolves the pair in the same way as FixUpdate, but without sounds.
        if (selectTwo != null)
        {
            // xử lý 2 item
            checkDeleteItem = true;
            if (TimDuongDi(selectOne, selectTwo)) {
                //xóa 2 Item đã chọn
                int posOneX = selectOne.GetComponent<ItemController>().x;
                int posTwoX = selectTwo.GetComponent<ItemController>().x;
                int posOneY = selectOne.GetComponent<ItemController>().y;
                int posTwoY = selectTwo.GetComponent<ItemController>().y;
                checkExist[posOneX][posOneY] = false;
                checkExist[posTwoX][posTwoY] = false;
                StartCoroutine(DeleteItem(posOneX, posOneY, posTwoX, posTwoY));
                selectOne = null;
                selectTwo = null;
            }
            else
            {
                selectOne.GetComponent<ItemController>().setOnTouchUp();
                selectTwo.GetComponent<ItemController>().setOnTouchUp();
                selectOne = null;
                selectTwo = null;
            }

        }

    }

    /// <summary>
    /// Polls about 30 times a second for a completed pair. A match clears both checkExist cells at
    /// once, so later shifts and move searches ignore the tiles while DeleteItem waits to destroy
    /// them. A miss deselects both tiles. In either case both selection fields return to null, so
    /// the next tap starts a new pair.
    /// </summary>
    IEnumerator FixUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.033333333f);

            if (selectTwo != null)
            {
                // Setting the flag first makes TimDuongDi pick the shortest route and draw it,
                // instead of only testing.
                checkDeleteItem = true;
                if (TimDuongDi(selectOne, selectTwo))
                {
                    //xóa 2 Item đã chọn
                    int posOneX = selectOne.GetComponent<ItemController>().x;
                    int posTwoX = selectTwo.GetComponent<ItemController>().x;
                    int posOneY = selectOne.GetComponent<ItemController>().y;
                    int posTwoY = selectTwo.GetComponent<ItemController>().y;
                    checkExist[posOneX][posOneY] = false;
                    checkExist[posTwoX][posTwoY] = false;
                    // Sound plays only when the sound preference is 1; a missing key reads as 0
                    // and stays silent.
                    if (PlayerPrefs.GetInt("sound") == 1)
                    {
                        trueAudio.Play();
                    }
                    StartCoroutine(DeleteItem(posOneX, posOneY, posTwoX, posTwoY));
                    selectOne = null;
                    selectTwo = null;
                }
                else
                {
                    selectOne.GetComponent<ItemController>().setOnTouchUp();
                    selectTwo.GetComponent<ItemController>().setOnTouchUp();
                    if (PlayerPrefs.GetInt("sound") == 1)
                    {
                        failAudio.Play();
                    }
                    selectOne = null;
                    selectTwo = null;
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.01 s, removes the border clones, then either rebuilds the saved board or deals a
    /// random one. Both paths leave checkExist true on each filled cell and set each tile's
    /// ItemController x and y to its cell.
    /// </summary>
    IEnumerator setLocationItem()
    {
        yield return new WaitForSeconds(0.01f);
        //xóa các GameObject ko in ra màn hình
        for (int i = 0; i < ROW + 2; i++)
        {
            // Border clones are destroyed first, so their cells read as null and count as open in
            // route checks.
            Destroy(itemMap[0][i]);
            Destroy(itemMap[COL + 1][i]);
        }


        for (int i = 1; i < COL + 1; i++)
        {
            Destroy(itemMap[i][0]);
            Destroy(itemMap[i][ROW + 1]);
        }

        int count = ROW * COL;

        // Restores only when StartGame is 1 and the grid shape matches. StartGame 2, which is
        // written when a level is finished, still deals a fresh board.
        if (PlayerPrefs.GetInt("ROW", 0) == ROW && PlayerPrefs.GetInt("COL", 0) == COL && PlayerPrefs.GetInt("StartGame") == 1)
        {




            // typeItem is recounted from the saved tiles, because the loop below uses it as the
            // next free managerItem slot for each type.
            for (int i = 0; i < typeItemCount; i++)
            {
                typeItem[i] = 0;
            }


            // The saved string lists tiles column by column, ROW entries per column, as written by
            // SavePlayer; −1 marks an empty cell. Example: with ROW 8, entry 9 maps to x = 9 / 8 +
            // 1 = 2 and y = 9 % 8 + 1 = 2.
            string str = PlayerPrefs.GetString("mainMap");
            string[] arr = str.Split(' ');

            for (int i = 0; i < count; i++)
            {
                int x = i / ROW + 1, y = i % ROW + 1;
                if (arr[i].CompareTo("-1") == 0)
                {
                    Destroy(itemMap[x][y]);

                }
                else
                {

                    checkExist[x][y] = true;
                    int a;
                    int.TryParse(arr[i], out a);

                    // Saved values are one-based type numbers, so type a goes into managerItem[a −
                    // 1].
                    itemMap[x][y].GetComponent<ItemController>().SetSpriteIndex(a);
                    managerItem[a - 1][typeItem[a - 1]] = itemMap[x][y];
                    itemMap[x][y].GetComponent<ItemController>().x = x;
                    itemMap[x][y].GetComponent<ItemController>().y = y;

                    typeItem[a - 1]++;
                }

            }
        }
        else {

            //Gán item cho các mảng 2 chiều

            for (int i = 0; i < count; i++)
            {
                // Picks a random cell index and, if that cell is taken, walks forward with
                // wraparound to the next free one. Exactly count tiles are dealt into count cells,
                // so a free cell exists on each pass.
                int rd1 = Random.Range(0, count);
                while (checkExist[rd1 / ROW + 1][rd1 % ROW + 1] == true)
                {
                    rd1 = (rd1 + 1) % count;
                }
                int x = rd1 / ROW + 1, y = rd1 % ROW + 1;
                checkExist[x][y] = true;
                // Picks a random type in the same way and walks to the next type that still has
                // tiles to deal. This depends on the type totals summing to count, which the row
                // and column rules in Start provide.
                int rd = Random.Range(0, typeItemCount);

                //random indexItem
                while (typeItem[rd] == 0)
                {
                    rd = (rd + 1) % typeItemCount;
                }
                //gán 
                itemMap[x][y].GetComponent<ItemController>().SetSpriteIndex(rd + 1);
                itemMap[x][y].GetComponent<ItemController>().x = x;
                itemMap[x][y].GetComponent<ItemController>().y = y;
                // Slots fill from the top down as typeItem[rd] falls: a six-tile type fills slots
                // 5, 4 … 0 and ends with 0 remaining.
                managerItem[rd][typeItem[rd] - 1] = itemMap[x][y];
                typeItem[rd]--;

            }

            //đếm số lượng indexItem
            for (int i = 0; i < count; i++)
            {
                // typeItem reads all zero at this point, so this pass turns it back into per-type
                // tile counts, indexing by each tile's indexItem minus one.
                typeItem[itemMap[i / ROW + 1][i % ROW + 1].GetComponent<ItemController>().indexItem - 1]++;
            }

            // Checks that the new deal has at least one joinable pair before saving; otherwise the
            // board is reshuffled.
            StartCoroutine(checkAndResetMap());

        }

    }


    //Tìm Đường đi từ pos1 đến pos2
    //Trả về true nếu tồn tại đường đi 
    public bool TimDuongDi(GameObject pos1, GameObject pos2)
    {

        // Looks for a route of up to three straight segments through empty cells between two
        // same-type tiles. With checkDeleteItem false, it returns true at the first route found.
        // With it true, it tries every shape, keeps the candidate with the smallest summed length
        // in vectorMin, draws it segment by segment and clears the flag. The order is: neighbours,
        // one-turn routes leaving vertically, two-turn routes along rows, then the same shapes
        // with the axes swapped.
        int PosOneY = pos1.GetComponent<ItemController>().y,
            PosTwoY = pos2.GetComponent<ItemController>().y,
            PosOneX = pos1.GetComponent<ItemController>().x,
            PosTwoX = pos2.GetComponent<ItemController>().x;

        //xét 3 trường hợp : indexItem khác nhau; có tọa độ x or y gần nhau; các trường hợp còn lại

        //trường hợp indexItem khác nhau
        if (pos1.GetComponent<ItemController>().indexItem != pos2.GetComponent<ItemController>().indexItem)
        {
            return false;
        }

        // tmpCountPoint holds the best length so far and starts above any possible route, for
        // example (8 + 13) × 2 = 42. countPoint is the number of segments in the kept route; 0
        // means none.
        int tmpCountPoint = (ROW + COL) * 2, countPoint = 0;
        // Room for up to three segments, each stored as a start point and an end point.
        Vector3[][] vectorMin = new Vector3[3][];
        for (int i = 0; i < 3; i++)
        {
            vectorMin[i] = new Vector3[2];
        }
        //xét 3 trường hợp x or y giống or gần nhau
        if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) == 1)
        {
            if (this.checkDeleteItem == true)
            {
                this.checkDeleteItem = false;
                FindObjectOfType<DrawLine>().createLine2Ponit(pos1.transform.position - new Vector3(0, 0, 1), pos2.transform.position - new Vector3(0, 0, 1));

            }

            return true;
        }


        //xét 2 trường hợp bị 2 vùng trống

        //từ dưới lên
        if (PosTwoX > PosOneX && PosTwoY < PosOneY)
        {
            if (CheckDuongDi(PosOneX, PosOneY - 1, PosOneX, PosTwoY) && CheckDuongDi(PosTwoX - 1, PosTwoY, PosOneX, PosTwoY))
            {
                if (this.checkDeleteItem == true)
                {
                    // The horizontal segment's start is pushed 0.05 units along x, away from tile
                    // two, so it reaches past the corner.
                    Vector3 vt2 = new Vector3(0.05f, 0, 0);
                    // Uses <= so a one-turn route of equal length still replaces the stored one.
                    // Any route of this shape has the Manhattan distance between the tiles as its
                    // length.
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) <= tmpCountPoint)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosOneX, PosTwoY);

                        vectorMin[1][0] = findPosition(PosOneX, PosTwoY) + vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }

            }
        }

        //từ dưới lên
        if (PosOneX > PosTwoX && PosTwoY < PosOneY)
        {
            if (CheckDuongDi(PosOneX, PosOneY - 1, PosOneX, PosTwoY) && CheckDuongDi(PosTwoX + 1, PosTwoY, PosOneX, PosTwoY))
            {
                if (checkDeleteItem == true)
                {
                    Vector3 vt2 = new Vector3(0.05f, 0, 0);
                    if (Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX) <= tmpCountPoint)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosOneX, PosTwoY);

                        vectorMin[1][0] = findPosition(PosOneX, PosTwoY) - vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }

            }
        }



        //xét 4 trường hợp có bị 2 đường thẳng

        //từ dưới lên
        if (PosTwoY < PosOneY)
        {
            // Two turns, with the middle segment on a row strictly between the tiles (tile two
            // above). Every such route has the Manhattan length, so the first clear row is as
            // short as any and the loop stops there. When both x values are equal, this also finds
            // a straight vertical route, with the middle segment shrunk to one cell.
            for (int i = 1; i < PosOneY - PosTwoY; i++)
            {
                if (CheckDuongDi(PosOneX, PosOneY - 1, PosOneX, PosOneY - i) && CheckDuongDi(PosTwoX, PosTwoY + 1, PosTwoX, PosOneY - i) && CheckDuongDi(PosOneX, PosOneY - i, PosTwoX, PosOneY - i))
                {

                    if (this.checkDeleteItem == true)
                    {
                        // vt3 lengthens the middle segment by 0.05 units past each corner, on the
                        // side of the tile it meets.
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneX > PosTwoX)
                        {
                            vt3 = new Vector3(0.05f, 0, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(-0.05f, 0, 0);
                        }

                        if (Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosOneX, PosOneY - i);
                            vectorMin[1][0] = findPosition(PosOneX, PosOneY - i) - vt3;
                            vectorMin[1][1] = findPosition(PosTwoX, PosOneY - i) + vt3;
                            vectorMin[2][0] = findPosition(PosTwoX, PosOneY - i);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }

                }
            }
        }

        //từ dưới lên
        int tu = (PosOneY > PosTwoY) ? PosTwoY : PosOneY;
        // The search starts one row above the higher tile, which is the one with the smaller y.
        // Example: tiles in rows 5 and 3 start at row 2.
        tu--;
        // Two turns outward above both tiles, out to border row 0. If either vertical leg is
        // blocked the loop stops, because a farther row would need that same blocked stretch. If
        // only the row between the legs is blocked, the next row out is tried. The nearest clear
        // row gives the shortest such route, so the loop breaks there.
        for (int i = tu; i >= 0; i--)
        {

            if (CheckDuongDi(PosOneX, PosOneY - 1, PosOneX, i) && CheckDuongDi(PosTwoX, PosTwoY - 1, PosTwoX, i))
            {
                if (CheckDuongDi(PosOneX, i, PosTwoX, i))
                {
                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneX > PosTwoX)
                        {
                            vt3 = new Vector3(0.05f, 0, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(-0.05f, 0, 0);
                        }

                        // The length counts both legs and the row between them. Example: tiles in
                        // rows 5 and 3, two columns apart, joined via row 1 give 4 + 2 + 2 = 8.
                        if ((Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(i - PosOneY) + Mathf.Abs(i - PosTwoY)) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(i - PosOneY) + Mathf.Abs(i - PosTwoY);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosOneX, i);
                            vectorMin[1][0] = findPosition(PosOneX, i) - vt3;
                            vectorMin[1][1] = findPosition(PosTwoX, i) + vt3;
                            vectorMin[2][0] = findPosition(PosTwoX, i);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }

                }

            }
            else
            {
                break;
            }

        }
        //end

        //từ trên xuống
        if (PosTwoX > PosOneX && PosTwoY > PosOneY)
        {
            // The vertical-first one-turn cases again, now with tile two below tile one.
            if (CheckDuongDi(PosOneX, PosOneY + 1, PosOneX, PosTwoY) && CheckDuongDi(PosTwoX - 1, PosTwoY, PosOneX, PosTwoY))
            {
                if (this.checkDeleteItem == true)
                {
                    Vector3 vt2 = new Vector3(0.05f, 0, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) <= tmpCountPoint)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosOneX, PosTwoY);

                        vectorMin[1][0] = findPosition(PosOneX, PosTwoY) + vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }

            }
        }

        if (PosOneX > PosTwoX && PosTwoY > PosOneY)
        {
            if (CheckDuongDi(PosOneX, PosOneY + 1, PosOneX, PosTwoY) && CheckDuongDi(PosTwoX + 1, PosTwoY, PosOneX, PosTwoY))
            {
                if (this.checkDeleteItem == true)
                {

                    Vector3 vt2 = new Vector3(0.05f, 0, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) <= tmpCountPoint)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosOneX, PosTwoY);

                        vectorMin[1][0] = findPosition(PosOneX, PosTwoY) - vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }

            }
        }


        // Two turns via a row strictly between the tiles, with tile two below. The loop is left
        // only when the route found beats the stored length; a route of equal length lets the
        // search go on to the next row.
        if (PosTwoY > PosOneY)
        {
            for (int i = 1; i < PosTwoY - PosOneY; i++)
            {

                if (CheckDuongDi(PosOneX, PosOneY + 1, PosOneX, PosTwoY - i) && CheckDuongDi(PosTwoX, PosTwoY - 1, PosTwoX, PosTwoY - i) && CheckDuongDi(PosOneX, PosTwoY - i, PosTwoX, PosTwoY - i))
                {

                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneX > PosTwoX)
                        {
                            vt3 = new Vector3(0.05f, 0, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(-0.05f, 0, 0);
                        }

                        if (Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY);
                            countPoint = 3;

                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosOneX, PosTwoY - i);

                            vectorMin[1][0] = findPosition(PosOneX, PosTwoY - i) - vt3;
                            vectorMin[1][1] = findPosition(PosTwoX, PosTwoY - i) + vt3;

                            vectorMin[2][0] = findPosition(PosTwoX, PosTwoY - i);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                            break;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

        }

        //từ trên xuống
        int xuong = (PosTwoY > PosOneY) ? PosTwoY : PosOneY;
        // The search starts one row below the lower tile and moves downward to border row ROW + 1,
        // with the same stop rules as the upward search.
        xuong++;
        for (int i = xuong; i <= ROW + 1; i++)
        {

            if (CheckDuongDi(PosOneX, PosOneY + 1, PosOneX, i) && CheckDuongDi(PosTwoX, PosTwoY + 1, PosTwoX, i))
            {
                if (CheckDuongDi(PosOneX, i, PosTwoX, i))
                {
                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneX > PosTwoX)
                        {
                            vt3 = new Vector3(0.05f, 0, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(-0.05f, 0, 0);
                        }

                        if ((Mathf.Abs(i - PosOneY) + Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(i - PosTwoY)) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(i - PosOneY) + Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(i - PosTwoY);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosOneX, i);
                            vectorMin[1][0] = findPosition(PosOneX, i) - vt3;
                            vectorMin[1][1] = findPosition(PosTwoX, i) + vt3;
                            vectorMin[2][0] = findPosition(PosTwoX, i);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                            break;
                        }
                    }
                    else
                    {
                        return true;
                    }

                }


            }
            else
            {
                break;
            }

        }

        //từ phải qua trái
        if (PosOneX < PosTwoX && PosOneY < PosTwoY)
        {
            // One turn, horizontal first: the route runs along tile one's row to column PosTwoX,
            // then along that column to tile two. The test also accepts replacing any stored
            // three-segment route (countPoint > 2), so a two-segment route wins over a two-turn
            // one.
            if (CheckDuongDi(PosOneX + 1, PosOneY, PosTwoX, PosOneY) && CheckDuongDi(PosTwoX, PosTwoY - 1, PosTwoX, PosOneY))
            {
                if (this.checkDeleteItem == true)
                {
                    // Here the nudge is 0.05 units along y, pushing the vertical segment's start
                    // past the corner, away from tile two.
                    Vector3 vt2 = new Vector3(0, 0.05f, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) < tmpCountPoint || countPoint > 2)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;

                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosTwoX, PosOneY);

                        vectorMin[1][0] = findPosition(PosTwoX, PosOneY) + vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }



            }
        }

        //từ trái qua phải
        if (PosOneX < PosTwoX && PosOneY > PosTwoY)
        {
            if (CheckDuongDi(PosOneX + 1, PosOneY, PosTwoX, PosOneY) && CheckDuongDi(PosTwoX, PosTwoY + 1, PosTwoX, PosOneY))
            {
                if (this.checkDeleteItem == true)
                {

                    Vector3 vt2 = new Vector3(0, 0.05f, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) < tmpCountPoint || countPoint > 2)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosTwoX, PosOneY);

                        vectorMin[1][0] = findPosition(PosTwoX, PosOneY) - vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }

            }

        }


        // Two turns, with the middle segment on a column strictly between the tiles and tile two
        // at the larger x. The first clear column ends the search, because all such routes share
        // the Manhattan length.
        if (PosTwoX > PosOneX)
        {
            for (int i = 1; i < PosTwoX - PosOneX; i++)
            {

                if (CheckDuongDi(PosOneX + 1, PosOneY, PosTwoX - i, PosOneY) && CheckDuongDi(PosTwoX - 1, PosTwoY, PosTwoX - i, PosTwoY) && CheckDuongDi(PosTwoX - i, PosOneY, PosTwoX - i, PosTwoY))
                {

                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneY > PosTwoY)
                        {

                            vt3 = new Vector3(0, 0.05f, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(0, -0.05f, 0);
                        }

                        if (Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosTwoX - i, PosOneY);

                            vectorMin[1][0] = findPosition(PosTwoX - i, PosOneY) - vt3;
                            vectorMin[1][1] = findPosition(PosTwoX - i, PosTwoY) + vt3;

                            vectorMin[2][0] = findPosition(PosTwoX - i, PosTwoY);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        //từ trái qua phải

        int phai = (PosOneX > PosTwoX) ? PosOneX : PosTwoX;
        // The search starts one column beyond the larger x and moves outward to border column COL
        // + 1, with the same stop rules as the row searches.
        phai++;
        for (int i = phai; i <= COL + 1; i++)
        {

            if (CheckDuongDi(PosOneX + 1, PosOneY, i, PosOneY) && CheckDuongDi(PosTwoX + 1, PosTwoY, i, PosTwoY))
            {

                if (CheckDuongDi(i, PosOneY, i, PosTwoY))
                {

                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneY > PosTwoY)
                        {
                            vt3 = new Vector3(0, 0.05f, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(0, -0.05f, 0);
                        }

                        if ((Mathf.Abs(i - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(i - PosTwoX)) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(i - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(i - PosTwoX);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(i, PosOneY);
                            vectorMin[1][0] = findPosition(i, PosOneY) - vt3;
                            vectorMin[1][1] = findPosition(i, PosTwoY) + vt3;
                            vectorMin[2][0] = findPosition(i, PosTwoY);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }
                }


            }
            else
            {
                break;
            }

        }

        //từ phải qua trái
        if (PosOneX > PosTwoX && PosOneY < PosTwoY)
        {
            // Horizontal-first one-turn cases with tile one at the larger x, so the row check
            // starts at PosOneX − 1.
            if (CheckDuongDi(PosOneX - 1, PosOneY, PosTwoX, PosOneY) && CheckDuongDi(PosTwoX, PosTwoY - 1, PosTwoX, PosOneY))
            {
                if (this.checkDeleteItem == true)
                {


                    Vector3 vt2 = new Vector3(0, 0.05f, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) < tmpCountPoint || countPoint > 2)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosTwoX, PosOneY);

                        vectorMin[1][0] = findPosition(PosTwoX, PosOneY) + vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }
            }

        }

        if (PosOneX > PosTwoX && PosOneY > PosTwoY)
        {
            if (CheckDuongDi(PosOneX - 1, PosOneY, PosTwoX, PosOneY) && CheckDuongDi(PosTwoX, PosTwoY + 1, PosTwoX, PosOneY))
            {
                if (this.checkDeleteItem == true)
                {

                    Vector3 vt2 = new Vector3(0, 0.05f, 0);
                    if (Mathf.Abs(PosOneX - PosTwoX) + Mathf.Abs(PosOneY - PosTwoY) < tmpCountPoint || countPoint > 2)
                    {
                        tmpCountPoint = Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(PosTwoX - PosOneX);
                        countPoint = 2;
                        vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                        vectorMin[0][1] = findPosition(PosTwoX, PosOneY);

                        vectorMin[1][0] = findPosition(PosTwoX, PosOneY) - vt2;
                        vectorMin[1][1] = findPosition(PosTwoX, PosTwoY);
                    }
                }
                else {
                    return true;
                }
            }

        }

        // Middle column strictly between the tiles, with tile one at the larger x.
        if (PosOneX > PosTwoX)
        {
            for (int i = 1; i < PosOneX - PosTwoX; i++)
            {

                if (CheckDuongDi(PosOneX - 1, PosOneY, PosOneX - i, PosOneY) && CheckDuongDi(PosTwoX + 1, PosTwoY, PosOneX - i, PosTwoY) && CheckDuongDi(PosOneX - i, PosOneY, PosOneX - i, PosTwoY))
                {

                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneY > PosTwoY)
                        {
                            vt3 = new Vector3(0, 0.05f, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(0, -0.05f, 0);
                        }

                        if (Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(PosTwoX - PosOneX) + Mathf.Abs(PosTwoY - PosOneY);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(PosOneX - i, PosOneY);

                            vectorMin[1][0] = findPosition(PosOneX - i, PosOneY) - vt3;
                            vectorMin[1][1] = findPosition(PosOneX - i, PosTwoY) + vt3;

                            vectorMin[2][0] = findPosition(PosOneX - i, PosTwoY);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }
        //end

        //từ phải qua trái
        int lui = (PosOneX < PosTwoX) ? PosOneX : PosTwoX;
        // The search starts one column before the smaller x and moves outward to border column 0;
        // the stop rules match the other outward searches.
        lui--;
        for (int i = lui; i >= 0; i--)
        {

            if (CheckDuongDi(PosOneX - 1, PosOneY, i, PosOneY) && CheckDuongDi(PosTwoX - 1, PosTwoY, i, PosTwoY))
            {
                if (CheckDuongDi(i, PosOneY, i, PosTwoY))
                {

                    if (this.checkDeleteItem == true)
                    {
                        Vector3 vt3 = new Vector3(0, 0, 0);
                        if (PosOneY > PosTwoY)
                        {
                            vt3 = new Vector3(0, 0.05f, 0);
                        }
                        else
                        {
                            vt3 = new Vector3(0, -0.05f, 0);
                        }

                        if ((Mathf.Abs(i - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(i - PosTwoX)) < tmpCountPoint)
                        {
                            tmpCountPoint = Mathf.Abs(i - PosOneX) + Mathf.Abs(PosTwoY - PosOneY) + Mathf.Abs(i - PosTwoX);
                            countPoint = 3;
                            vectorMin[0][0] = findPosition(PosOneX, PosOneY);
                            vectorMin[0][1] = findPosition(i, PosOneY);
                            vectorMin[1][0] = findPosition(i, PosOneY) - vt3;
                            vectorMin[1][1] = findPosition(i, PosTwoY) + vt3;
                            vectorMin[2][0] = findPosition(i, PosTwoY);
                            vectorMin[2][1] = findPosition(PosTwoX, PosTwoY);
                        }
                        break;
                    }
                    else
                    {
                        return true;
                    }
                }

            }
            else
            {
                break;
            }
        }

        // A stored route exists only when drawing was requested. Its segments are drawn, the flag
        // is cleared so later searches only test, and success is reported.
        if (countPoint != 0)
        {
            this.checkDeleteItem = false;

            for (int i = 0; i < countPoint; i++)
            {
                drawline.createLine2Ponit(vectorMin[i][0], vectorMin[i][1]);
            }

            return true;
        }


        // No route of up to three segments connects the tiles.
        return false;
    }

    /// <summary>
    /// Returns true when every cell on the straight run between two cells, both ends included, is
    /// null. With equal x it walks the column between y1 and y2 in either order; otherwise it walks
    /// row y1 between x1 and x2, so callers pass equal y values for horizontal runs. Example: (2,
    /// 4, 2, 3) checks cells (2, 3) and (2, 4).
    /// </summary>
    public bool CheckDuongDi(int x1, int y1, int x2, int y2)
    {

        if (x1 == x2)
        {
            int xMax, xMin;
            if (y1 > y2)
            {
                xMax = y1;
                xMin = y2;
            }
            else
            {
                xMax = y2;
                xMin = y1;
            }

            for (int i = xMin; i <= xMax; i++)
            {
                if (itemMap[x1][i] != null)
                    return false;
            }
        }
        else
        {
            int yMax, yMin;
            if (x1 > x2)
            {
                yMax = x1;
                yMin = x2;
            }
            else
            {
                yMax = x2;
                yMin = x1;
            }

            for (int i = yMin; i <= yMax; i++)
            {
                if (itemMap[i][y1] != null)
                    return false;
            }

        }
        return true;
    }

    //Hàm kiểm tra existDuongDi điểm
    public bool existDuongDi()
    {
        // Tries every pair of live tiles within each type, j before k, and returns true at the
        // first pair that TimDuongDi can join. With checkDeleteItem false this only tests.
        // pressHint sets the flag to true first, so the first joinable pair also gets its route
        // drawn.
        for (int i = 0; i < typeItemCount; i++)
        {

            for (int j = 0; j < typeItem[i] - 1; j++)
            {
                // A slot is skipped when its tile is destroyed or its cell no longer marks a live
                // tile, since matched tiles stay in managerItem.
                if (managerItem[i][j] == null) continue;
                if (!checkExist[managerItem[i][j].GetComponent<ItemController>().x][managerItem[i][j].GetComponent<ItemController>().y]) continue;
                for (int k = j + 1; k < typeItem[i]; k++)
                {
                    if (managerItem[i][k] != null)
                    {
                        // Both tiles must be live before the route search runs.
                        if (checkExist[managerItem[i][k].GetComponent<ItemController>().x][managerItem[i][k].GetComponent<ItemController>().y] && TimDuongDi(managerItem[i][j], managerItem[i][k]))
                        {
                            return true;
                        }

                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Swaps two tiles' world positions, itemMap cells and stored coordinates. checkExist needs no
    /// change because both cells stay filled, and managerItem needs none because it lists objects
    /// by type, not by cell.
    /// </summary>
    public void swapItem(GameObject ob1, GameObject ob2)
    {
        ItemController tmpItemController1 = ob1.GetComponent<ItemController>();
        ItemController tmpItemController2 = ob2.GetComponent<ItemController>();
        int x1 = tmpItemController1.x;
        int x2 = tmpItemController2.x;
        int y1 = tmpItemController1.y;
        int y2 = tmpItemController2.y;
        Vector3 tmpPosition = ob1.transform.position;
        ob1.transform.position = ob2.transform.position;
        ob2.transform.position = tmpPosition;
        itemMap[x1][y1] = ob2;
        itemMap[x2][y2] = ob1;
        tmpItemController2.x = x1;
        tmpItemController2.y = y1;
        tmpItemController1.x = x2;
        tmpItemController1.y = y2;

    }

    /// <summary>
    /// Moves a tile by −x columns and −y rows on the grid, updating checkExist, itemMap and its
    /// stored coordinates, and leaves the old cell null. The world shift is +x cell widths and +y
    /// cell heights, because grid x and y grow in the opposite direction to world x and y. Example:
    /// ModeLevel1 passes y = −2 for a tile falling from row 3 to row 5, so it moves two cell
    /// heights down.
    /// </summary>
    public void ChangeItemPosition(GameObject ob1, int x, int y)
    {
        Vector3 VectorTmp = new Vector3(ob1.transform.position.x + x * CELL_WIDTH, ob1.transform.position.y + y * CELL_HIGHT, ob1.transform.position.z);

        int x2 = ob1.GetComponent<ItemController>().x;
        int y2 = ob1.GetComponent<ItemController>().y;
        // The target cell must be empty; the ModeLevel functions call this only for target cells
        // whose checkExist is false.
        checkExist[x2 - x][y2 - y] = true;
        checkExist[x2][y2] = false;

        itemMap[x2][y2].GetComponent<ItemController>().x = x2 - x;
        itemMap[x2][y2].GetComponent<ItemController>().y = y2 - y;
        itemMap[x2 - x][y2 - y] = itemMap[x2][y2];
        itemMap[x2][y2]=null;
        itemMap[x2 - x][y2 - y].transform.position = VectorTmp;
    }

    /// <summary>
    /// Reshuffles the live tiles when no pair can be joined. It picks every occupied cell in random
    /// order, swaps tiles in consecutive pairs, then waits a frame and checks again. It starts a
    /// new run of itself until a joinable pair exists, and then saves the board.
    /// </summary>
    IEnumerator resetMap()
    {
        yield return new WaitForSeconds(0.1f);
        // dem counts the live tiles through checkExist.
        int dem = 0;
        for (int i = 1; i <= COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (checkExist[i][j])
                {
                    dem++;
                }
            }
        }

        int[] temp = new int[dem];

        for (int i = 0; i < dem; i++)
        {
            // Draws a random cell index and moves forward past empty cells. If the index was
            // already chosen, it steps one cell on and repeats, so temp ends up holding dem
            // distinct occupied cells.
            int rd = Random.Range(0, COL * ROW);
            while (true)
            {
                while (itemMap[rd / ROW + 1][rd % ROW + 1] == null)
                {
                    rd = (rd + 1) % (COL * ROW);
                }

                bool check = true;

                for (int j = 0; j < i; j++)
                {
                    if (rd == temp[j])
                    {
                        rd = (rd + 1) % (COL * ROW);
                        check = false;
                        break;
                    }
                }

                if (check == true)
                {
                    temp[i] = rd;
                    break;
                }
            }

        }


        //đẩo mảng ngẫu nhiên 
        for (int i = 0; i < dem - 1; i += 2)
        {
            // With four tiles left (two pairs), swapping two tiles of the same type would change
            // nothing, so the first tile is swapped with the third instead, and only one swap is
            // made. Example: types A, A, B, B in temp order become B, A, A, B.
            if (dem == 4)
            {
                if (itemMap[temp[i] / ROW + 1][temp[i] % ROW + 1].GetComponent<ItemController>().indexItem
                == itemMap[temp[i + 1] / ROW + 1][temp[i + 1] % ROW + 1].GetComponent<ItemController>().indexItem)
                {
                    swapItem(itemMap[temp[i] / ROW + 1][temp[i] % ROW + 1], itemMap[temp[i + 2] / ROW + 1][temp[i + 2] % ROW + 1]);
                    break;
                }
                else
                {
                    swapItem(itemMap[temp[i] / ROW + 1][temp[i] % ROW + 1], itemMap[temp[i + 1] / ROW + 1][temp[i + 1] % ROW + 1]);
                    break;
                }
            }
            else {
                // Otherwise tiles are swapped two by two; with an odd dem the last tile stays in
                // place.
                swapItem(itemMap[temp[i] / ROW + 1][temp[i] % ROW + 1], itemMap[temp[i + 1] / ROW + 1][temp[i + 1] % ROW + 1]);
            }
        }
        // Yielding a number resumes the coroutine on the next frame, before the path check runs.
        yield return 0.01;
        if (!existDuongDi())
        {
            // Starts a fresh run instead of looping here, so each attempt begins with its own 0.1
            // s wait.
            StartCoroutine(resetMap());
        }
        else
        {
            yield return new WaitForSeconds(0.01f);
            SavePlayer();
        }
    }

    /// <summary>
    /// Returns true when no cell from index 0 up to COL and ROW marks a live tile, and sets
    /// checkComp in that case.
    /// </summary>
    public bool checkComplete()
    {
        for (int i = 0; i <= COL; i++)
        {
            for (int j = 0; j <= ROW; j++)
            {
                if (checkExist[i][j])
                {
                    return false;
                }
            }
        }
        checkComp = true;
        return true;
    }

    /// <summary>
    /// Builds the next board for the current level without leaving the scene. It uses the same type
    /// setup as Start and keeps the grid shape, layout origin and cell size computed there. It puts
    /// fresh columns into the existing grid arrays, then hands off to setLocationItem.
    /// </summary>
    IEnumerator startGame()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        if (!AdsControllerNew.IsRequestInterstitial)
        {
            AdsControllerNew.RequestInterstitialAds();
        }
        yield return new WaitForSeconds(0.1f);
        drawline.createLevel(level);

        if (level / 9 >= 2)
        {
            FindObjectOfType<LineFireController>().speedTime = 0.0012f * (120f / (ROW * COL));
        }
        else
        {
            FindObjectOfType<LineFireController>().speedTime = 0.00108f * (120f / (ROW * COL));
        }
        int size = 0;
        if (level / 9 == 0)
        {
            size = 4 * 2;
        }
        else
        {
            size = 0;
        }

        // Uses the same type-count rules as Start; the level may have moved into a round with no
        // six-tile types, such as level 9.
        int[] rand = new int[size];
        typeItemCount = COL * ROW / 4 - size / 2;
        typeItem = new int[typeItemCount];
        managerItem = new GameObject[typeItemCount][];

        for (int i = 0; i < size; i++)
        {
            int rd = Random.Range(0, typeItemCount);
            for (int j = 0; j < i; j++)
            {
                if (rand[j] == rd)
                {
                    rd = Random.Range(0, typeItemCount);
                    j = -1;
                }
            }
            rand[i] = rd;
        }

        for (int i = 0; i < typeItemCount; i++)
        {
            bool check = false;
            for (int j = 0; j < size; j++)
            {
                if (i == rand[j])
                {
                    check = true;
                }
            }

            managerItem[i] = new GameObject[6];
            if (check == true)
            {
                typeItem[i] = 6;
            }
            else
            {
                typeItem[i] = 4;
            }
        }



        // Each cell, border included, gets a fresh clone; setLocationItem then removes the border
        // clones again.
        for (int i = 0; i < COL + 2; i++)
        {
            itemMap[i] = new GameObject[ROW + 2];
            checkExist[i] = new bool[ROW + 2];
            for (int j = 0; j < ROW + 2; j++)
            {

                checkExist[i][j] = false;


                itemMap[i][j] = Instantiate(item, new Vector3(itemTopRight.x - CELL_WIDTH * (i - 1), itemTopRight.y - CELL_HIGHT * (j - 1), 0), transform.rotation) as GameObject;


            }
        }

        StartCoroutine(setLocationItem());



    }

    /// <summary>
    /// Destroys the remaining tiles, resets the stored StartGame value and score, and rebuilds from
    /// level 0 through startGame.
    /// </summary>
    public void restartGame()
    {


        for (int i = 1; i <= COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (checkExist[i][j] == true)
                {
                    checkExist[i][j] = false;

                    Destroy(itemMap[i][j]);

                }
            }
        }

        PlayerPrefs.SetInt("StartGame", 0);
        PlayerPrefs.SetInt("CurrentScore", 0);
        PlayerPrefs.Save();
        // startGame shows the banner of this level.
        level = 0;

        checkDeleteItem = false;


        StartCoroutine(startGame());
    }


    /// <summary>
    /// Runs 0.2 s after a deal, reshuffle or match. If a joinable pair exists, the board is saved;
    /// a non-empty board with no joinable pair is reshuffled; an empty board completes the level.
    /// </summary>
    IEnumerator checkAndResetMap()
    {
        yield return new WaitForSeconds(0.2f);

        if (existDuongDi())
        {
            SavePlayer();
        }
        else if (!checkComplete())
        {
            StartCoroutine(resetMap());
        }
        else
        {

            // StartGame 2 together with the saved Level lets a later Start resume at the next
            // level while dealing a fresh board, because setLocationItem restores only for 1.
            PlayerPrefs.SetInt("StartGame", 2);
            level++;
            PlayerPrefs.SetInt("Level", level);
            PlayerPrefs.Save();
            AdsControllerNew.ShowInterstitialAds();
            // Stops every coroutine running on the LineFireController before the next board is
            // built.
            FindObjectOfType<LineFireController>().StopAllCoroutines();
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(startGame());
        }
    }

    /// <summary>
    /// Packs tiles toward row ROW, the bottom of the view. Each column is walked from the bottom
    /// up, and every empty cell pulls down the nearest tile above it. The vacated cell is visited
    /// later in the same walk, so each column ends packed at the bottom.
    /// </summary>
    public int ModeLevel1()
    {
        for (int i = ROW; i > 0; i--)
        {
            for (int j = COL; j > 0; j--)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i - 1; k > 0; k--)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// Packs tiles toward row 1, the top of the view. Rows are walked top-down, and each empty cell
    /// pulls up the nearest tile below it.
    /// </summary>
    public int ModeLevel2()
    {
        for (int i = 1; i <= ROW; i++)
        {
            for (int j = 1; j <= COL; j++)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i + 1; k <= ROW; k++)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// Packs tiles toward column COL, the left edge of the view. Columns are walked from COL down,
    /// and each empty cell pulls in the nearest tile with a smaller x.
    /// </summary>
    public int ModeLevel3()
    {
        for (int i = COL; i > 0; i--)
        {
            for (int j = ROW; j > 0; j--)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i - 1; k > 0; k--)
                    {
                        if (checkExist[k][j])
                        {
                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Packs tiles toward column 1, the right edge of the view. Column COL is never a target,
    /// because no column lies beyond it to pull from.
    /// </summary>
    public int ModeLevel4()
    {
        for (int i = 1; i < COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i + 1; k <= COL; k++)
                    {
                        if (checkExist[k][j])
                        {

                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// Level mode 5: rows below the centre line are compacted towards row ROW and the rest towards
    /// row 1, so the halves split apart. Example: ROW = 8 gives centerLine 4, so rows 5-8 and rows
    /// 1-4 are handled separately.
    /// </summary>
    public int ModeLevel5()
    {
        // With an odd ROW the middle row joins the upper part. Example: ROW = 9 gives centerLine
        // 5, so rows 6–9 fall toward row 9 and rows 1–5 rise toward row 1.
        int centerLine = ROW / 2 + ROW % 2;
        for (int i = ROW; i >= centerLine + 1; i--)
        {
            for (int j = 1; j <= COL; j++)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i - 1; k >= centerLine + 1; k--)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }
        for (int i = 1; i <= centerLine; i++)
        {
            for (int j = 1; j <= COL; j++)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i + 1; k <= centerLine; k++)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Level mode 6: rows 1..ROW/2 are compacted towards row ROW/2 and the rest towards row
    /// ROW/2 + 1, so the halves close in on the centre line; tiles never cross it.
    /// </summary>
    public void ModeLevel6()
    {
        // Example: ROW = 8 gives centerLine 4, so rows 1–4 pack down onto row 4 and rows 5–8 pack
        // up onto row 5. The second loop stops before row ROW, because nothing lies below it to
        // pull.
        int centerLine = ROW / 2;
        for (int i = centerLine; i > 0; i--)
        {
            for (int j = 1; j <= COL; j++)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i - 1; k > 0; k--)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }

        for (int i = centerLine + 1; i < ROW; i++)
        {
            for (int j = 1; j <= COL; j++)
            {
                if (!checkExist[j][i])
                {
                    for (int k = i + 1; k <= ROW; k++)
                    {
                        if (checkExist[j][k])
                        {
                            ChangeItemPosition(itemMap[j][k], 0, k - i);
                            break;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Splits the columns: columns 1 to COL / 2 pack toward column 1 and the rest pack toward
    /// column COL, opening a gap in the middle. Example: COL = 13 gives 6, so columns 1–6 move
    /// right on the view and columns 7–13 move left.
    /// </summary>
    public void ModeLevel7()
    {
        int centerLine = COL / 2;
        for (int i = 1; i <= centerLine; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i + 1; k <= centerLine; k++)
                    {
                        if (checkExist[k][j])
                        {
                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }

        for (int i = COL; i > centerLine; i--)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i - 1; k > centerLine; k--)
                    {
                        if (checkExist[k][j])
                        {
                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes the two halves on the middle: the low-numbered half packs toward column centerLine
    /// and the other half toward column rightStart. Example: COL = 12 gives 6 and 7, so columns 1–6
    /// pack onto column 6 and columns 7–12 onto column 7.
    /// </summary>
    public void ModeLevel8()
    {
        int centerLine = COL / 2 + COL % 2;
        int rightStart = COL / 2 + 1;
        for (int i = centerLine; i > 0; i--)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i - 1; k > 0; k--)
                    {
                        if (checkExist[k][j])
                        {
                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }

        for (int i = rightStart; i < COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                if (!checkExist[i][j])
                {
                    for (int k = i + 1; k <= COL; k++)
                    {
                        if (checkExist[k][j])
                        {
                            ChangeItemPosition(itemMap[k][j], k - i, 0);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// After 2 s, destroys the playable tiles one at a time, half a second apart, column by column.
    /// </summary>
    IEnumerator destroyMap()
    {
        yield return new WaitForSeconds(2f);
        for (int i = 1; i <= COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                yield return new WaitForSeconds(0.5f);
                Destroy(itemMap[i][j]);
            }
        }

    }

    /// <summary>
    /// Inverse of the layout: returns the world centre of cell (x, y). Example: x = 3 lies two cell
    /// widths left of itemTopRight; x = 0 or COL + 1 give the border positions used for routes
    /// around the board.
    /// </summary>
    public Vector3 findPosition(int x, int y)
    {
        return new Vector3(itemTopRight.x - CELL_WIDTH * (x - 1), itemTopRight.y - CELL_HIGHT * (y - 1), 0);
    }

    /// <summary>
    /// Shows a hint: sets the draw flag, drops any half-made selection, then lets existDuongDi find
    /// and draw the first joinable pair. If no pair exists, the flag stays true until DeleteHint or
    /// a later match resets it.
    /// </summary>
    public void pressHint()
    {
        hintPress = true;
        checkDeleteItem = true;
        if(selectOne != null)
        {
            selectOne.GetComponent<ItemController>().setOnTouchUp();
            selectOne = null;
        }

        existDuongDi();
    }

    /// <summary>
    /// Removes the drawn route lines by name, from Line0 up to Line(currLines − 1), then resets the
    /// DrawLine counter.
    /// </summary>
    public void DeleteHint()
    {
        hintPress = false;
        checkDeleteItem = false;

        DrawLine tmpDrawLine = FindObjectOfType<DrawLine>();
        for (int i = 0; i < tmpDrawLine.currLines; i++)
        {
            Destroy(GameObject.Find("Line" + i));
        }
        tmpDrawLine.currLines = 0;
    }

    /// <summary>
    /// Finishes a match. After 0.3 s, so the route stays visible, it removes the lines, destroys
    /// both tiles and adds 20 points. It then applies the shift for level % 9 and re-checks the
    /// board.
    /// </summary>
    IEnumerator DeleteItem(int x1, int y1, int x2, int y2)
    {
        // The matched tiles are kept, since the shift after an earlier match may move others into
        // their cells before they go.
        GameObject itemOne = itemMap[x1][y1], itemTwo = itemMap[x2][y2];
        yield return new WaitForSeconds(0.3f);
        DrawLine tmpDrawLine = FindObjectOfType<DrawLine>();
        for (int i = 0; i < tmpDrawLine.currLines; i++)
        {
            Destroy(GameObject.Find("Line" + i));
        }
        tmpDrawLine.currLines = 0;
        //destroy
        Destroy(itemOne);
        Destroy(itemTwo);


        // The score is kept in prefs: 40 becomes 60, which is shown and saved at once.
        int score = PlayerPrefs.GetInt("CurrentScore") + 20;

        FindObjectOfType<BarScoreController>().setScore(score);

        PlayerPrefs.SetInt("CurrentScore", score);
        PlayerPrefs.Save();

        // Unity carries out Destroy at the end of the frame, so this wait lets both destroys
        // complete before tiles are shifted.
        yield return new WaitForSeconds(0.05f);

        // level % 9 picks the shift pattern, so level 10 uses ModeLevel1, and levels 0, 9 and 18
        // do not shift.
        switch (level % 9)
        {
            case 0:

                break;
            case 1:
                ModeLevel1();
                break;
            case 2:
                ModeLevel2();
                break;
            case 3:
                ModeLevel3();
                break;
            case 4:
                ModeLevel4();
                break;
            case 5:
                ModeLevel5();
                break;
            case 6:
                ModeLevel6();
                break;
            case 7:
                ModeLevel7();
                break;
            case 8:
                ModeLevel8();
                break;
        }

        // Clearing the flag keeps the move test in checkAndResetMap from drawing a hint route.
        if (checkDeleteItem == true)
        {
            checkDeleteItem = false;
        }

        StartCoroutine(checkAndResetMap());
    }

    /// <summary>
    /// Maps a world point to a cell by measuring from itemTopRight; distances grow to the left and
    /// down, like the grid indexes. Example: a point exactly on itemTopRight gives x = (int)0.5 + 1
    /// = 1, and a point one cell width further left gives (int)1.5 + 1 = 2.
    /// </summary>
    private GameObject findItem(Vector3 v3)
    {
        //xét vị trí là điểm đầu tiên kích hoạt
        Vector3 vt3 = itemTopRight - v3;

        // Points right of or above the first cell's outer edge are rejected here. The int cast
        // truncates toward zero, so without this check values between −1 and 0 would map to cell
        // 1.
        if (vt3.x + CELL_WIDTH / 2 < 0 || vt3.y + CELL_HIGHT / 2 < 0)
        {
            return null;
        }

        int x = (int)((vt3.x + CELL_WIDTH / 2) / CELL_WIDTH) + 1;
        int y = (int)((vt3.y + CELL_HIGHT / 2) / CELL_HIGHT) + 1;
        // Border cells and anything beyond the board return null.
        if (0 < x && x <= COL && 0 < y && y <= ROW)
        {
            return itemMap[x][y];
        }
        return null;
    }


    /// <summary>
    /// Writes Level, ROW, COL and the board to prefs. Tiles are listed column by column, each
    /// followed by a space, with −1 for any cell whose entry is null. A 13 × 8 board gives 104
    /// entries plus a trailing space, which Split turns into an empty last item.
    /// </summary>
    public void SavePlayer()
    {
        PlayerPrefs.SetInt("Level", level);
        string str = string.Empty;
        PlayerPrefs.SetInt("ROW", ROW);
        PlayerPrefs.SetInt("COL", COL);
        for (int i = 1; i <= COL; i++)
        {
            for (int j = 1; j <= ROW; j++)
            {
                // Destroyed tiles compare equal to null here, so cleared cells are saved as −1.
                if (itemMap[i][j] != null)
                {
                    str = str + itemMap[i][j].GetComponent<ItemController>().indexItem + " ";
                }
                else {
                    str = str + "-1 ";
                }

            }


        }
        PlayerPrefs.SetString("mainMap", str);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Destroys every tile marked live in checkExist, scanning from index 0 up to COL and ROW.
    /// </summary>
    public void destroyAllItem()
    {
        for (int i = 0; i <= COL; i++)
        {
            for (int j = 0; j <= ROW; j++)
            {
                if (checkExist[i][j])
                {
                    Destroy(itemMap[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Escape loads the PauseGame scene, and a visible banner is hidden again on any frame it
    /// appears.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("PauseGame");
        }

        if (AdsControllerNew.IsBannerOnScreen)
        {
            AdsControllerNew.HideBannerAds();
        }
    }

    /// <summary>
    /// Every 20 seconds, retries a banner or interstitial request when AdsControllerNew reports
    /// that load as failed.
    /// </summary>
    IEnumerator checkAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(20);
            if (AdsControllerNew.LoadBannerFail)
            {
                AdsControllerNew.RequestBannerAds();
            }
            if (AdsControllerNew.LoadInterestFail)
            {
                AdsControllerNew.RequestInterstitialAds();
            }
        }

    }
}
