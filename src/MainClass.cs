/*
 * Hosts the game window, which has a DirectDraw picture box, a header label and tabs for file,
 * universe and planet, and runs the game loop on its own thread. Control events become messages
 * posted to the input manager. The game side sends display data back through UIParams and
 * UpdateUIHandler. The constructor starts the loop thread and then runs the message loop. Closing
 * the window aborts and joins that thread before the message loop ends.
 */
using System;
using System.Drawing; 
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using ExU;
using ExU.Science;

public class MainClass : System.Windows.Forms.Form
{
	private System.Windows.Forms.PictureBox directDrawBox;
	private System.Windows.Forms.Panel statusPane;
	private System.Windows.Forms.StatusBar statusBar1;
	private System.Windows.Forms.TabControl tabControl1;
    private System.Windows.Forms.Button newGameBtn;
    private System.Windows.Forms.Button loadGameBtn;
    private System.Windows.Forms.Button multiPlayerBtn;
    private System.Windows.Forms.Button quitBtn;
    private System.Windows.Forms.Button turnBtn;
    private System.Windows.Forms.TabPage file;
    private System.Windows.Forms.TabPage universe;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox yearEdit;
    private System.Windows.Forms.TabPage planetTab;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox peopleCountEdit;
    private System.Windows.Forms.Label headLabel;
    private System.Windows.Forms.OpenFileDialog loadGameFileDlg;
    private System.Windows.Forms.Button turnBtn2;
    private System.Windows.Forms.ListBox productionQueueLBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ListBox knownTechLBox;


	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

	GameState _gameState = null;
    /// <summary>
    /// Shared with the game side through UIParams; UpdateUI reads it each time it is invoked.
    /// </summary>
    UpdateUIParams _updateUIParams = new UpdateUIParams();
    public System.Windows.Forms.MethodInvoker UpdateUIHandler = null;

	private System.Threading.Thread gameThread = null;

	public MainClass()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
        // The form must exist before the loop thread starts, because StartLoop only runs while
        // Created is true.
        this.Show();

        UpdateUIHandler = new System.Windows.Forms.MethodInvoker(UpdateUI);
        gameThread = new System.Threading.Thread(new ThreadStart(GameThreadFunc));
        gameThread.Name = "Game Loop";
        gameThread.Start();
        // Runs the message loop without a main form, so this call, and so the constructor, only
        // return after CloseApp calls Application.Exit.
        System.Windows.Forms.Application.Run();
	}

    public static void Main()
    {

        MainClass app = new MainClass();


        

        System.Windows.Forms.Application.Exit();

    }

    /// <summary>
    /// It touches controls, so it must run on the UI thread, for example by Invoke with
    /// UpdateUIHandler. State None leaves the tab as it is. A year of 0 or less leaves the year box
    /// unchanged, and a null planet leaves the planet tab's fields unchanged.
    /// </summary>
    private void UpdateUI()
    {
        headLabel.Text = UIParams.HeadLabelText;
        if (GameStateEnums.None != UIParams.State)
        {
            ChangeState(UIParams.State);
        }

        if (UIParams.Year > 0)
        {
            yearEdit.Text = UIParams.Year.ToString();
        }

        if (UIParams.Planet != null)
        {
            peopleCountEdit.Text = UIParams.Planet.People.ToString();
            ArrayList list = UIParams.Planet.BuildList();
            knownTechLBox.Items.Clear();
            knownTechLBox.Items.AddRange(list.ToArray());
            productionQueueLBox.Items.Clear();
            productionQueueLBox.Items.AddRange(UIParams.Planet.GetProductionQueueItems());
        }

    }


    /// <summary>
    /// Tab 0 is File, 1 is Universe and 2 is Planet; Star has no tab and changes nothing.
    /// </summary>
    public void ChangeState(GameStateEnums state)
    {
        switch (state)
        {
            case GameStateEnums.Universe:
                tabControl1.SelectedIndex = 1;
                break;
            case GameStateEnums.Planet:
                tabControl1.SelectedIndex = 2;
                break;
            case GameStateEnums.Star:
                break;
        }
    }



	public void GameThreadFunc()
	{
        // CloseApp aborts this thread, and the ThreadAbortException is caught here so the thread
        // ends quietly.
        try
        {
            _gameState = new GameState(this.directDrawBox, this);
            StartLoop();
        }
        catch (ThreadAbortException)
        {
        }
	}


	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Paces frames to about 30 ms, with the timer values taken as seconds. A 12 ms frame sleeps 30
	/// - 12 = 18 ms, while a frame of 30 ms or more only yields with Sleep(0). The loop ends once
	/// the form is no longer Created.
	/// </summary>
	private void StartLoop()
	{
		double t0, t1, delta;
        while (this.Created)
        {
            t0 = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            _gameState.ProcessFrame();
            t1 = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            delta = t1 - t0;
            if (delta < 0.03)
            {
                Thread.Sleep((int)(30 - delta * 1000)); 
            }
            else
            {
                Thread.Sleep(0);
            }
        }

	}



	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
        this.directDrawBox = new System.Windows.Forms.PictureBox();
        this.statusPane = new System.Windows.Forms.Panel();
        this.headLabel = new System.Windows.Forms.Label();
        this.statusBar1 = new System.Windows.Forms.StatusBar();
        this.tabControl1 = new System.Windows.Forms.TabControl();
        this.file = new System.Windows.Forms.TabPage();
        this.loadGameBtn = new System.Windows.Forms.Button();
        this.newGameBtn = new System.Windows.Forms.Button();
        this.multiPlayerBtn = new System.Windows.Forms.Button();
        this.quitBtn = new System.Windows.Forms.Button();
        this.universe = new System.Windows.Forms.TabPage();
        this.yearEdit = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.turnBtn = new System.Windows.Forms.Button();
        this.planetTab = new System.Windows.Forms.TabPage();
        this.productionQueueLBox = new System.Windows.Forms.ListBox();
        this.turnBtn2 = new System.Windows.Forms.Button();
        this.peopleCountEdit = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.knownTechLBox = new System.Windows.Forms.ListBox();
        this.loadGameFileDlg = new System.Windows.Forms.OpenFileDialog();
        this.statusPane.SuspendLayout();
        this.tabControl1.SuspendLayout();
        this.file.SuspendLayout();
        this.universe.SuspendLayout();
        this.planetTab.SuspendLayout();
        this.SuspendLayout();
        // 
        // directDrawBox
        // 
        this.directDrawBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.directDrawBox.Location = new System.Drawing.Point(0, 95);
        this.directDrawBox.Name = "directDrawBox";
        this.directDrawBox.Size = new System.Drawing.Size(800, 605);
        this.directDrawBox.TabIndex = 0;
        this.directDrawBox.TabStop = false;
        this.directDrawBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.directDrawBox_MouseDown);
        // 
        // statusPane
        // 
        this.statusPane.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.statusPane.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.headLabel});
        this.statusPane.Dock = System.Windows.Forms.DockStyle.Top;
        this.statusPane.Name = "statusPane";
        this.statusPane.Size = new System.Drawing.Size(800, 95);
        this.statusPane.TabIndex = 1;
        // 
        // headLabel
        // 
        this.headLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 16.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
        this.headLabel.Location = new System.Drawing.Point(0, 16);
        this.headLabel.Name = "headLabel";
        this.headLabel.Size = new System.Drawing.Size(792, 64);
        this.headLabel.TabIndex = 0;
        this.headLabel.Text = "Explorer of the Universe";
        this.headLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // statusBar1
        // 
        this.statusBar1.Location = new System.Drawing.Point(0, 700);
        this.statusBar1.Name = "statusBar1";
        this.statusBar1.Size = new System.Drawing.Size(952, 25);
        this.statusBar1.TabIndex = 3;
        this.statusBar1.Text = "statusBar1";
        // 
        // tabControl1
        // 
        this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.file,
                                                                                   this.universe,
                                                                                   this.planetTab});
        this.tabControl1.Dock = System.Windows.Forms.DockStyle.Right;
        this.tabControl1.ItemSize = new System.Drawing.Size(58, 18);
        this.tabControl1.Location = new System.Drawing.Point(800, 0);
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.Size = new System.Drawing.Size(152, 700);
        this.tabControl1.TabIndex = 4;
        // 
        // file
        // 
        this.file.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.file.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.loadGameBtn,
                                                                           this.newGameBtn,
                                                                           this.multiPlayerBtn,
                                                                           this.quitBtn});
        this.file.Location = new System.Drawing.Point(4, 22);
        this.file.Name = "file";
        this.file.Size = new System.Drawing.Size(144, 674);
        this.file.TabIndex = 0;
        this.file.Text = "File";
        // 
        // loadGameBtn
        // 
        this.loadGameBtn.Location = new System.Drawing.Point(28, 178);
        this.loadGameBtn.Name = "loadGameBtn";
        this.loadGameBtn.Size = new System.Drawing.Size(88, 26);
        this.loadGameBtn.TabIndex = 3;
        this.loadGameBtn.Text = "&Load Game";
        this.loadGameBtn.Click += new System.EventHandler(this.loadGameBtn_Click);
        // 
        // newGameBtn
        // 
        this.newGameBtn.Location = new System.Drawing.Point(28, 94);
        this.newGameBtn.Name = "newGameBtn";
        this.newGameBtn.Size = new System.Drawing.Size(88, 26);
        this.newGameBtn.TabIndex = 2;
        this.newGameBtn.Text = "&New Game";
        this.newGameBtn.Click += new System.EventHandler(this.newGameBtn_Click);
        // 
        // multiPlayerBtn
        // 
        this.multiPlayerBtn.Location = new System.Drawing.Point(28, 253);
        this.multiPlayerBtn.Name = "multiPlayerBtn";
        this.multiPlayerBtn.Size = new System.Drawing.Size(88, 26);
        this.multiPlayerBtn.TabIndex = 3;
        this.multiPlayerBtn.Text = "&Multiplayer";
        this.multiPlayerBtn.Click += new System.EventHandler(this.multiPlayerBtn_Click);
        // 
        // quitBtn
        // 
        this.quitBtn.Location = new System.Drawing.Point(28, 336);
        this.quitBtn.Name = "quitBtn";
        this.quitBtn.Size = new System.Drawing.Size(88, 28);
        this.quitBtn.TabIndex = 3;
        this.quitBtn.Text = "&Quit";
        this.quitBtn.Click += new System.EventHandler(this.quitBtn_Click);
        // 
        // universe
        // 
        this.universe.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.universe.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                               this.yearEdit,
                                                                               this.label2,
                                                                               this.turnBtn});
        this.universe.Location = new System.Drawing.Point(4, 22);
        this.universe.Name = "universe";
        this.universe.Size = new System.Drawing.Size(144, 674);
        this.universe.TabIndex = 1;
        this.universe.Text = "Universe";
        this.universe.Visible = false;
        // 
        // yearEdit
        // 
        this.yearEdit.Location = new System.Drawing.Point(16, 32);
        this.yearEdit.Name = "yearEdit";
        this.yearEdit.ReadOnly = true;
        this.yearEdit.TabIndex = 4;
        this.yearEdit.Text = "";
        this.yearEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(16, 8);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(100, 24);
        this.label2.TabIndex = 3;
        this.label2.Text = "Year:";
        // 
        // turnBtn
        // 
        this.turnBtn.Location = new System.Drawing.Point(32, 616);
        this.turnBtn.Name = "turnBtn";
        this.turnBtn.Size = new System.Drawing.Size(88, 28);
        this.turnBtn.TabIndex = 2;
        this.turnBtn.Text = "&Turn";
        this.turnBtn.Click += new System.EventHandler(this.turnBtn_Click);
        // 
        // planetTab
        // 
        this.planetTab.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                             this.productionQueueLBox,
                                                                             this.turnBtn2,
                                                                             this.peopleCountEdit,
                                                                             this.label3,
                                                                             this.label1,
                                                                             this.label4,
                                                                             this.knownTechLBox});
        this.planetTab.Location = new System.Drawing.Point(4, 22);
        this.planetTab.Name = "planetTab";
        this.planetTab.Size = new System.Drawing.Size(144, 674);
        this.planetTab.TabIndex = 2;
        this.planetTab.Text = "Planet";
        // 
        // productionQueueLBox
        // 
        this.productionQueueLBox.Location = new System.Drawing.Point(8, 88);
        this.productionQueueLBox.Name = "productionQueueLBox";
        this.productionQueueLBox.Size = new System.Drawing.Size(128, 95);
        this.productionQueueLBox.TabIndex = 4;
        // 
        // turnBtn2
        // 
        this.turnBtn2.Location = new System.Drawing.Point(32, 624);
        this.turnBtn2.Name = "turnBtn2";
        this.turnBtn2.Size = new System.Drawing.Size(88, 28);
        this.turnBtn2.TabIndex = 3;
        this.turnBtn2.Text = "&Turn";
        this.turnBtn2.Click += new System.EventHandler(this.turnBtn_Click);
        // 
        // peopleCountEdit
        // 
        this.peopleCountEdit.Location = new System.Drawing.Point(8, 24);
        this.peopleCountEdit.Name = "peopleCountEdit";
        this.peopleCountEdit.ReadOnly = true;
        this.peopleCountEdit.TabIndex = 1;
        this.peopleCountEdit.Text = "";
        this.peopleCountEdit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // label3
        // 
        this.label3.Location = new System.Drawing.Point(8, 8);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(100, 16);
        this.label3.TabIndex = 0;
        this.label3.Text = "People:";
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(8, 72);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(100, 16);
        this.label1.TabIndex = 0;
        this.label1.Text = "Production Queue:";
        // 
        // label4
        // 
        this.label4.Location = new System.Drawing.Point(8, 200);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(100, 16);
        this.label4.TabIndex = 0;
        this.label4.Text = "Available Techs:";
        // 
        // knownTechLBox
        // 
        this.knownTechLBox.Location = new System.Drawing.Point(8, 216);
        this.knownTechLBox.Name = "knownTechLBox";
        this.knownTechLBox.Size = new System.Drawing.Size(128, 199);
        this.knownTechLBox.TabIndex = 4;
        this.knownTechLBox.DoubleClick += new System.EventHandler(this.knownTechLBox_DoubleClick);
        // 
        // MainClass
        // 
        this.AutoScale = false;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(952, 725);
        this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                       this.directDrawBox,
                                                                       this.statusPane,
                                                                       this.tabControl1,
                                                                       this.statusBar1});
        this.KeyPreview = true;
        this.Name = "MainClass";
        this.Text = "Explorer of the Universe";
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainClass_KeyDown);
        this.Resize += new System.EventHandler(this.Repaint);
        this.Closed += new System.EventHandler(this.MainClass_Closed);
        this.Activated += new System.EventHandler(this.Repaint);
        this.statusPane.ResumeLayout(false);
        this.tabControl1.ResumeLayout(false);
        this.file.ResumeLayout(false);
        this.universe.ResumeLayout(false);
        this.planetTab.ResumeLayout(false);
        this.ResumeLayout(false);

    }
	#endregion

    /// <summary>
    /// Abort and then Join make sure the game loop has stopped before Exit ends the message loop in
    /// the constructor.
    /// </summary>
    private void CloseApp()
    {
        gameThread.Abort();
        gameThread.Join();
        System.Windows.Forms.Application.Exit();
    }


    private void Repaint(object sender, System.EventArgs e)
    {
    }


    private void quitBtn_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    private void multiPlayerBtn_Click(object sender, System.EventArgs e)
    {
        MessageBox.Show(this, "TODO: Multiplayer Setup!");
    }

    private void loadGameBtn_Click(object sender, System.EventArgs e)
    {
        loadGameFileDlg.ShowDialog(this);
    }

    private void newGameBtn_Click(object sender, System.EventArgs e)
    {
        MessageBox.Show(this, "TODO: Game Setup Dialog!");

        ExU.Input.InputManager.Instance.AddGameMsg(new ExU.Input.NewGameMsg());
    }

    private void MainClass_Closed(object sender, System.EventArgs e)
    {
        CloseApp();
    }

    private void directDrawBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        ExU.Input.InputManager.Instance.AddGameMsg(new ExU.Input.MouseDownMsg(new Point(e.X, e.Y)));
    }

    /// <summary>
    /// Both turn buttons use this handler.
    /// </summary>
    private void turnBtn_Click(object sender, System.EventArgs e)
    {
        ExU.Input.InputManager.Instance.AddGameMsg(new ExU.Input.TurnReadyMsg(null));
    }

    /// <summary>
    /// KeyPreview is on, so Escape reaches the form even when a child control has focus.
    /// </summary>
    private void MainClass_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            ExU.Input.InputManager.Instance.AddGameMsg(new ExU.Input.CancelMsg());
        }
    }

    /// <summary>
    /// The list box changes at once, while the planet's queue only changes when the posted
    /// AddToBuildQueueMsg is handled, as PlanetView does. Nothing happens if no item is selected.
    /// </summary>
    private void knownTechLBox_DoubleClick(object sender, System.EventArgs e)
    {
        TechItem techItem = (TechItem)knownTechLBox.SelectedItem;
        if (techItem == null)
        {
            return;
        }
        productionQueueLBox.Items.Add(techItem);
        ExU.Input.InputManager.Instance.AddGameMsg(new ExU.Input.AddToBuildQueueMsg(techItem));
    }

    public UpdateUIParams UIParams
    {
        get { return _updateUIParams; }
    }

    public System.Windows.Forms.PictureBox DrawView
    {
        get { return this.directDrawBox; }
    }
}
