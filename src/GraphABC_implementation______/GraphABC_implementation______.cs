/*
 * Builds the game window on its own thread and holds the state that every drawing and input call
 * shares. StartGraphABC records the calling thread as MainThread and goes through InitGraphABC,
 * which runs InitForm0 on MainFormThread. There InitForm creates the form, a 640×480 drawing
 * control, a hidden input panel and the window Graphics, InitBMP adds the screen-sized buffer, and
 * the form's message loop then keeps that thread. Line input uses the panel: SetIOPanelVisible
 * shows it, and Enter or the button stores the text in readbuffer, hides the panel and resumes
 * MainThread.
 */
using System;

namespace GraphABC_implementation______
{
[ModuleMarker]
public class GraphABC_implementation______
{
  [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint="SetProcessDPIAware", CharSet=System.Runtime.InteropServices.CharSet.Ansi)]
  public static extern bool SetProcessDPIAware();
  public static System.Threading.Thread MainThread;
  /// <summary>
  /// This holds the last line typed in the input panel with a line break appended, for example "5"
  /// plus Environment.NewLine after typing 5 and pressing Enter.
  /// </summary>
  public static System.String readbuffer = "";
  public static void ChangeFormClientSize(System.Int32 w, System.Int32 h)
  {
    GraphABC.GraphABC.MainForm().ClientSize = new System.Drawing.Size(w, h);
    ResizeHelper();
  }
  
  public static void ResizeHelper()
  {
    // Holding GraphControl's monitor keeps Draw and Redraw from using MainGraphics between its
    // Dispose and its replacement.
    System.Threading.Monitor.Enter(GraphControl);
    // SmoothingMode and Transform are read before Dispose and copied onto the new Graphics, which
    // starts with default settings, so scaling and antialiasing survive a resize.
    System.Drawing.Drawing2D.SmoothingMode tempSmoothingMode = GraphABC_implementation______.MainGraphics.SmoothingMode;
    System.Drawing.Drawing2D.Matrix tempMatrix = GraphABC_implementation______.MainGraphics.Transform;
    GraphABC_implementation______.MainGraphics.Dispose();
    GraphABC_implementation______.MainGraphics = System.Drawing.Graphics.FromHwnd(GraphABC_implementation______.GraphControl.Handle);
    GraphABC_implementation______.MainGraphics.Transform = tempMatrix;
    GraphABC_implementation______.MainGraphics.SmoothingMode = tempSmoothingMode;
    System.Threading.Monitor.Exit(GraphControl);
  }
  
  public static GraphABC.GraphABCWindow _Window = new GraphABC.GraphABCWindow();
  public static System.Windows.Forms.Form _MainForm;
  public static GraphABC.ABCControl _GraphABCControl;
  public static GraphABC.GraphABCPen _Pen = new GraphABC.GraphABCPen();
  public static GraphABC.GraphABCBrush _Brush = new GraphABC.GraphABCBrush();
  public static GraphABC.GraphABCFont _Font = new GraphABC.GraphABCFont();
  public static System.Drawing.Bitmap __buffer;
  public static System.Drawing.Bitmap ScreenBitmap;
  public static System.Drawing.Graphics MainGraphics;
  public static System.Drawing.Graphics BitmapGraphics;
  public static GraphABC.ABCControl GraphControl;
  public static System.Windows.Forms.TextBox InputBox;
  public static System.Windows.Forms.Panel IOPanel;
  public static System.Windows.Forms.Button EnterButton;
  public static System.Drawing.SolidBrush CurrentSolidBrush;
  public static System.Drawing.Drawing2D.HatchBrush CurrentHatchBrush;
  public static System.Drawing.Drawing2D.LinearGradientBrush CurrentGradientBrush;
  public static System.Drawing.SolidBrush PixelBrush;
  public static System.Int32 x_coord;
  public static System.Int32 y_coord;
  public static System.Boolean NotLockDrawing;
  public static System.Boolean StartIsComplete;
  public static System.Threading.Thread MainFormThread;
  public static System.Drawing.Point writecoords = new System.Drawing.Point(1,1);
  public static System.Drawing.StringFormat TextFormat;
  public static System.Object[] ScratchObjectsA;
  public static System.Object[] ScratchObjectsB;
  public static System.Object[] ScratchObjectsC;
  public static System.Object[] ScratchObjectsD;
  public static System.Object[] ScratchObjectsE;
  public static System.Object[] ScratchObjectsF;
  public static System.Boolean firstcall = true;
  public static void StartGraphABC()
  {
    __InitModule();
  }
  
  public static void __InitModule()
  {
    MainThread = System.Threading.Thread.CurrentThread;
    GraphABC.GraphABC.InitGraphABC();
  }
  
  public static void InitForm0()
  {
    InitForm();
    // The flag is set only after InitForm has built everything, because InitGraphABC's wait ends
    // on it and the caller draws right away. Application.Run then blocks this thread for as long
    // as the form lives.
    StartIsComplete = true;
    System.Windows.Forms.Application.Run(GraphABC.GraphABC.MainForm());
  }
  
  public static void InitForm()
  {
    GraphABCHelper.GraphABCHelper._CurrentTextBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
    GraphABCHelper.GraphABCHelper._ColorLinePen = new System.Drawing.Pen(System.Drawing.Color.Black);
    GraphControl = new GraphABC.ABCControl(640, 480);
    GraphABC_implementation______._MainForm = new System.Windows.Forms.Form();
    _MainForm.Text = "GraphABC.NET";
    _MainForm.ClientSize = new System.Drawing.Size(640, 480);
    _MainForm.BackColor = System.Drawing.Color.White;
    _MainForm.Controls.Add(GraphControl);
    _MainForm.TopMost = true;
    _MainForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    _MainForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(GraphABC_implementation______.GraphControl.OnClosing);
    IOPanel = new System.Windows.Forms.Panel();
    // The panel is docked at the bottom and hidden until a read needs it. Its height matches the
    // text box, which is the amount SetIOPanelVisible and SetIOPanelInVisible add to and remove
    // from the form.
    IOPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
    InputBox = new System.Windows.Forms.TextBox();
    InputBox.Dock = System.Windows.Forms.DockStyle.Fill;
    InputBox.Top = 480;
    EnterButton = new System.Windows.Forms.Button();
    EnterButton.Text = "Ввести";
    EnterButton.Dock = System.Windows.Forms.DockStyle.Right;
    EnterButton.Click += new System.EventHandler(EnterButtonClick);
    IOPanel.Visible = false;
    IOPanel.Size = new System.Drawing.Size(640, InputBox.Height);
    IOPanel.Controls.Add(InputBox);
    IOPanel.Controls.Add(EnterButton);
    // KeyPreview lets the form's KeyDown see keys before the focused text box does, which is how
    // Enter in the box reaches ReadlnTextBoxKeyDown.
    _MainForm.KeyPreview = true;
    _MainForm.KeyDown += new System.Windows.Forms.KeyEventHandler(ReadlnTextBoxKeyDown);
    _MainForm.Controls.Add(IOPanel);
    // MainGraphics must exist before InitBMP, which passes it to the Bitmap constructor so the
    // buffer takes the window's resolution.
    MainGraphics = System.Drawing.Graphics.FromHwnd(GraphControl.Handle);
    if ((System.Environment.OSVersion.Platform == System.PlatformID.Win32NT) & !(System.Environment.OSVersion.Version.Major < 6)) GraphABC_implementation______.SetProcessDPIAware();
    InitBMP();
  }
  
  public static void EnterButtonClick(System.Object Sender, System.EventArgs e)
  {
    // A click while the panel is hidden is ignored, so a line is delivered only while a read has
    // the panel open.
    if (!IOPanel.Visible)
    return;
    readbuffer = InputBox.Text + System.Environment.NewLine;
    // Invoke runs synchronously, so the panel is hidden and the form shrunk before MainThread
    // resumes and reads readbuffer.
    GraphABC_implementation______.IOPanel.Invoke(new System.Windows.Forms.MethodInvoker(SetIOPanelInVisible));
    GraphABC_implementation______.MainThread.Resume();
  }
  
  public static void SetIOPanelInVisible()
  {
    IOPanel.Visible = false;
    GraphABC.GraphABC.MainForm().ActiveControl = GraphABC_implementation______.GraphControl;
    // This removes exactly the height SetIOPanelVisible added, so the form returns to its earlier
    // size.
    GraphABC.GraphABC.MainForm().Height = GraphABC.GraphABC.MainForm().Height - InputBox.Height;
  }
  
  public static void ReadlnTextBoxKeyDown(System.Object Sender, System.Windows.Forms.KeyEventArgs e)
  {
    if (!IOPanel.Visible)
    return;
    // Only Return completes the read, through the same steps as the button.
    if (e.KeyCode == System.Windows.Forms.Keys.Return)
    {
      readbuffer = InputBox.Text + System.Environment.NewLine;
      IOPanel.Invoke(new System.Windows.Forms.MethodInvoker(SetIOPanelInVisible));
      MainThread.Resume();
    }
    
  }
  
  public static void InitBMP()
  {
    System.Int32 w = GraphABC.GraphABC.ScreenWidth();
    System.Int32 h = GraphABC.GraphABC.ScreenHeight();
    // The buffer is sized to the primary screen, not the window, so the window can grow to screen
    // size without a new buffer. The white fill makes undrawn areas show white on Redraw.
    ScreenBitmap = new System.Drawing.Bitmap(w, h, MainGraphics);
    BitmapGraphics = System.Drawing.Graphics.FromImage(ScreenBitmap);
    __buffer = ScreenBitmap;
    BitmapGraphics.FillRectangle(System.Drawing.Brushes.White, 0, 0, w, h);
  }
  
  public static void Placeholder()
  {
  }
  
  public static void NextLine()
  {
    writecoords.X = 1;
    // Each line moves down by one text height less a pixel. With a TextHeight of 16 the rows fall
    // at Y 1, 16, 31, and once Y passes the drawing area's height it wraps back to 1.
    writecoords.Y = writecoords.Y + (GraphABC.GraphABC.TextHeight("a") - 1);
    if (writecoords.Y > GraphABC.GraphABC.Window().Height) 
    {
      writecoords.Y = 1;
    }
    
  }
  
  public static void SetIOPanelVisible()
  {
    // This clears the previous entry, grows the form by the text box height to make room for the
    // panel, and focuses the box so typing goes straight into it.
    InputBox.Text = "";
    IOPanel.Visible = true;
    GraphABC.GraphABC.MainForm().Height = GraphABC.GraphABC.MainForm().Height + InputBox.Height;
    GraphABC.GraphABC.MainForm().ActiveControl = InputBox;
  }
  
  public static void ChangeFormPos(System.Int32 l, System.Int32 t)
  {
    GraphABC.GraphABC.MainForm().Left = l;
    GraphABC.GraphABC.MainForm().Top = t;
  }
  
  public static void ChangeFormTitle(System.String s)
  {
    GraphABC.GraphABC.MainForm().Text = s;
  }
  
  public static void SetMaximizeBoxInternal(System.Boolean b)
  {
    GraphABC.GraphABC.MainForm().MaximizeBox = b;
  }
  
  public static void SetBorderStyleInternal(System.Windows.Forms.FormBorderStyle st)
  {
    GraphABC.GraphABC.MainForm().FormBorderStyle = st;
  }
  
}
  
}
namespace GraphABC_implementation______
{

public class ModuleMarkerAttribute : System.Attribute
{
}

}
