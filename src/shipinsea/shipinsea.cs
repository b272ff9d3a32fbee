/*
 * A bombing game played in the GraphABC window. Main sets up the runtime modules and window,
 * creates the plane arrays and enters RunGame, which never returns. Each round reads a difficulty,
 * resets state, runs a frame loop until six planes are destroyed or the ship's HP drops below
 * zero, then shows a result and waits for Enter. The key handlers, attached through
 * GraphABC.OnKeyDown and OnKeyUp, only set flags that the frame loop reads. Plane slots 1 to 6 are
 * targets, and slot 7 is a wreck image that falls from wherever a plane was destroyed.
 */
using System;
using System.Collections.Generic;

namespace shipinsea
{
  [GameMarker]
  public partial class shipinsea
  {
    public static System.Int32 PlaneIndex;
    public static System.Int32 ShipX;
    public static System.Int32 ShipY;
    public static System.Int32 ShipHP;
    public static System.Int32 left;
    public static System.Int32 right;
    public static System.Int32 UfoX;
    public static System.Int32 UfoDX;
    public static System.Int32 space;
    public static System.Int32 bombY;
    public static System.Int32 bombX;
    public static System.Int32 bombDY = 2;
    public static System.Int32 kill;
    public static System.Int32 blastCD;
    public static System.Int32 blastSL = 25;
    public static System.Int32 blastX;
    public static System.Int32 blastY;
    /// <summary>
    /// This counts destroyed planes: 6 ends the round as a win, and it is set to 7 when ShipHP
    /// drops below 0 to mark a loss.
    /// </summary>
    public static System.Int32 GameOver;
    public static System.Int32 Difficulty;
    public static GraphABC.Picture Background;
    public static GraphABC.Picture ShipPicture;
    public static GraphABC.Picture UfoPicture;
    public static GraphABC.Picture bomb;
    public static GraphABC.Picture blast;
    public static PlaneCollection Planes;
    public static SpeedCollection PlaneSpeeds;
    /// <summary>
    /// Presses are ignored once ShipHP is below 0.
    /// </summary>
    public static void KeyDown(System.Int32 Key)
    {
      if ((Key == (System.Int32)System.Windows.Forms.Keys.Left) & (ShipHP >= 0)) left = 1;
      if ((Key == (System.Int32)System.Windows.Forms.Keys.Right) & (ShipHP >= 0)) right = 1;
      // Space latches: KeyUp never clears it, only the frame loop does once the bomb finishes, so
      // one press drops one bomb.
      if ((Key == (System.Int32)System.Windows.Forms.Keys.Space) & (ShipHP >= 0)) space = 1;
    }
    
    public static void KeyUp(System.Int32 Key)
    {
      if (Key == (System.Int32)System.Windows.Forms.Keys.Left) left = 0;
      if (Key == (System.Int32)System.Windows.Forms.Keys.Right) right = 0;
    }
    
    public static System.Int32 checkPL()
    {
      System.Int32 result = 0;
      System.Int32 index = 1;
      if (!(index > 6))
      while (true)
      {
        // The bomb's hit point spans bombX+15 to +25 and a single pixel row at bombY+24, tested
        // against a strip 120 wide. For height, a hit needs bombY between y−20 and y−17; for a
        // plane at y 420 that is 400 to 403. That band is four values wide, so bombDY steps of 1,
        // 2 or 3 cannot skip it. Later indices overwrite earlier matches, so the highest hit wins
        // and 0 means no hit, and slot 7 is never tested.
        if ((((bombX + 15) < (Planes.NullBasedArray[index - 1].x + 120)) & ((bombX + 25) > Planes.NullBasedArray[index - 1].x)) & (((bombY + 24) < (Planes.NullBasedArray[index - 1].y + 8)) & ((bombY + 25) > (Planes.NullBasedArray[index - 1].y + 4)))) result = index;
        if (index >= 6)
        break;
        index++;
      }
      
      return result;
    }
    
    public static System.Int32 checkESM()
    {
      System.Int32 result = 0;
      // The blast counts as 5×10 pixels and the ship as 140×50. With ShipY 230, an overlap needs
      // blastY between 221 and 279.
      if ((((blastX < (ShipX + 140)) & ((blastX + 5) > ShipX)) & (blastY < (ShipY + 50))) & ((blastY + 10) > ShipY)) result = 1;
      return result;
    }
    
    public static void RunGame()
    {
      while (true)
      {
        GraphABC.GraphABC.ClearWindow();
        GraphABC.GraphABC.SetFontSize(15);
        GraphABC.GraphABC.SetFontColor(System.Drawing.Color.Black);
        GraphABC.GraphABC.SetBrushStyle(GraphABC.BrushStyleType.bsClear);
        GraphABC.GraphABC.TextOut(5, 150, "Выберете сложность:");
        GraphABC.GraphABC.TextOut(5, 170, "1 - легко");
        GraphABC.GraphABC.TextOut(5, 190, "2 - нормально");
        GraphABC.GraphABC.TextOut(5, 210, "3 - сложно");
        GraphABC.GraphABC.Redraw();
        PABCSystem.PABCSystem.Read(ref Difficulty);
        PABCSystem.PABCSystem.Readln();
        // Harder levels drop the bomb slower (bombDY) and let the saucer fire sooner (blastSL is
        // the cooldown in frames). Any other input leaves both values as they were, the normal ones
        // before a first choice.
        switch (Difficulty)
        {
          case 1: 
          {
            bombDY = 3;
            blastSL = 30;
            break;
          }
          
          case 2: 
          {
            bombDY = 2;
            blastSL = 25;
            break;
          }
          
          case 3: 
          {
            bombDY = 1;
            blastSL = 15;
            break;
          }
          
        }
        GraphABC.GraphABC.SetFontSize(11);
        GraphABC.GraphABC.SetWindowSize(700, 500);
        GraphABC.GraphABC.OnKeyDown = new GraphABC.KeyDownHandler(KeyDown);
        GraphABC.GraphABC.OnKeyUp = new GraphABC.KeyUpHandler(KeyUp);
        PABCSystem.PABCSystem.Randomize();
        ShipX = 270;
        UfoX = 300;
        UfoDX = 5;
        bombY = 270;
        bombX = 300;
        blastY = 80;
        ShipY = 230;
        ShipHP = 5;
        GameOver = 0;
        space = 0;
        PlaneIndex = 1;
        if (!(PlaneIndex > 6))
        while (true)
        {
          PlaneSpeeds.NullBasedArray[PlaneIndex - 1] = PABCSystem.PABCSystem.Random(7) + 2;
          if (PlaneIndex >= 6)
          break;
          PlaneIndex++;
        }
        
        PlaneIndex = 1;
        if (!(PlaneIndex > 6))
        while (true)
        {
          Planes.NullBasedArray[PlaneIndex - 1].pic = new GraphABC.Picture("img/pl1r.png");
          Planes.NullBasedArray[PlaneIndex - 1].x = PABCSystem.PABCSystem.Random(581);
          Planes.NullBasedArray[PlaneIndex - 1].y = PABCSystem.PABCSystem.Random(68) + 400;
          Planes.NullBasedArray[PlaneIndex - 1].hp = PABCSystem.PABCSystem.Random(3) + 1;
          if (PlaneIndex >= 6)
          break;
          PlaneIndex++;
        }
        
        Background = new GraphABC.Picture("img/bg.png");
        ShipPicture = new GraphABC.Picture("img/esm5r.png");
        UfoPicture = new GraphABC.Picture("img/nlo.png");
        bomb = new GraphABC.Picture("img/bomb.png");
        // Slot 7 is the wreck. Its picture follows the direction of the last plane that turned,
        // and its position is set only when a plane is destroyed.
        Planes.NullBasedArray[6].pic = new GraphABC.Picture("img/pl1l.png");
        blast = new GraphABC.Picture("img/blast.png");
        // From here each frame is composed in the buffer and shown all at once by the Redraw at
        // the frame's end.
        GraphABC.GraphABC.LockDrawing();
        while (GameOver < 6)
        {
          GraphABC.GraphABC.ClearWindow();
          Background.Draw(0, 0);
          blastCD++;
          if (left == 1)
          {
            // The ship moves ShipHP pixels per frame, so it slows as it takes damage and stands
            // still at 0 HP. Its image is picked by HP and direction, so HP 3 moving left loads
            // img/esm3l.png. With both keys held the moves cancel and the right-facing image wins.
            ShipX -= ShipHP;
            ShipPicture = new GraphABC.Picture("img/esm"+ShipHP.ToString()+"l.png");
          }
          
          if (right == 1)
          {
            ShipX += ShipHP;
            ShipPicture = new GraphABC.Picture("img/esm"+ShipHP.ToString()+"r.png");
          }
          
          if (ShipX < 0) ShipX = 0;
          // 560 plus the ship's 140-pixel width is 700, the client width set by SetWindowSize.
          if (ShipX > 560) ShipX = 560;
          GraphABC.GraphABC.SetFontColor(System.Drawing.Color.Yellow);
          GraphABC.GraphABC.SetBrushStyle(GraphABC.BrushStyleType.bsClear);
          PlaneIndex = 1;
          if (!(PlaneIndex > 6))
          while (true)
          {
            Planes.NullBasedArray[PlaneIndex - 1].x = Planes.NullBasedArray[PlaneIndex - 1].x + PlaneSpeeds.NullBasedArray[PlaneIndex - 1];
            // A destroyed plane has y 0. It keeps moving in x but is neither drawn nor labelled;
            // live planes are drawn 7 pixels right of x with their hp printed at x, y.
            if (Planes.NullBasedArray[PlaneIndex - 1].y != 0)
            {
              Planes.NullBasedArray[PlaneIndex - 1].pic.Draw(Planes.NullBasedArray[PlaneIndex - 1].x + 7, Planes.NullBasedArray[PlaneIndex - 1].y);
              GraphABC.GraphABC.TextOut(Planes.NullBasedArray[PlaneIndex - 1].x, Planes.NullBasedArray[PlaneIndex - 1].y, Planes.NullBasedArray[PlaneIndex - 1].hp);
            }
            
            // Past 580 or below 0 the speed is negated and the images are swapped. The plane may
            // overshoot the limit by one step, and the next frame's move brings it back.
            if (Planes.NullBasedArray[PlaneIndex - 1].x > 580)
            {
              PlaneSpeeds.NullBasedArray[PlaneIndex - 1] = -PlaneSpeeds.NullBasedArray[PlaneIndex - 1];
              Planes.NullBasedArray[PlaneIndex - 1].pic = new GraphABC.Picture("img/pl1l.png");
              Planes.NullBasedArray[6].pic = new GraphABC.Picture("img/pl2l.png");
            }
            
            if (Planes.NullBasedArray[PlaneIndex - 1].x < 0)
            {
              PlaneSpeeds.NullBasedArray[PlaneIndex - 1] = -PlaneSpeeds.NullBasedArray[PlaneIndex - 1];
              Planes.NullBasedArray[PlaneIndex - 1].pic = new GraphABC.Picture("img/pl1r.png");
              Planes.NullBasedArray[6].pic = new GraphABC.Picture("img/pl2r.png");
            }
            
            // The hit counts only if this plane is the highest-indexed one under the bomb. The
            // bomb itself is reset later in the frame, when checkPL is called again.
            if (checkPL() == PlaneIndex) Planes.NullBasedArray[PlaneIndex - 1].hp = Planes.NullBasedArray[PlaneIndex - 1].hp - 1;
            if (Planes.NullBasedArray[PlaneIndex - 1].hp == 0)
            {
              // Putting the bomb at y 500 moves it below every hit strip, so the bomb step below
              // draws it once more and resets it the next frame, when bombY passes 500.
              bombY = 500;
              Planes.NullBasedArray[6].x = Planes.NullBasedArray[PlaneIndex - 1].x;
              Planes.NullBasedArray[6].y = Planes.NullBasedArray[PlaneIndex - 1].y;
              // y 0 hides the plane and moves its hit strip to bombY −20 to −17, which the bomb
              // never reaches. hp −1 keeps this branch from firing again, so GameOver counts each
              // plane once, and kill 2 starts the wreck falling.
              Planes.NullBasedArray[PlaneIndex - 1].y = 0;
              kill = 2;
              Planes.NullBasedArray[PlaneIndex - 1].hp = -1;
              GameOver++;
            }
            
            if (PlaneIndex >= 6)
            break;
            PlaneIndex++;
          }
          
          // The wreck drops 5 pixels a frame until y reaches 500, which takes 16 frames from y
          // 420. Once it lands, or when no wreck is falling, kill becomes 1.
          if ((Planes.NullBasedArray[6].y < 500) & (kill == 2))
          {
            Planes.NullBasedArray[6].y = Planes.NullBasedArray[6].y + 5;
            Planes.NullBasedArray[6].pic.Draw(Planes.NullBasedArray[6].x, Planes.NullBasedArray[6].y);
          }
          
          else kill = 1;
          UfoX += UfoDX;
          // Besides turning at the 5 and 620 edges, the saucer also turns whenever Random(100)
          // returns 28.
          if ((UfoX < 5) | (UfoX > 620) | (PABCSystem.PABCSystem.Random(100) == 28)) UfoDX = -UfoDX;
          UfoPicture.Draw(UfoX, 5);
          // This runs before the blast reset below, so a blast that reaches the ship costs one HP
          // in the same frame it is reset.
          if (checkESM() == 1) ShipHP--;
          // During the cooldown the blast waits at y 80, 36 pixels right of UfoX. There it is
          // neither drawn nor able to hit.
          if (!(blastCD > blastSL)) blastX = UfoX + 36;
          // After the cooldown the blast falls 6 pixels a frame. With blastSL 25 it is released on
          // the 26th frame after a reset, and if it misses it passes 270 at 272 after 32 frames.
          if (blastCD > blastSL)
          if ((checkESM() == 1) | (blastY > 270))
          {
            blastCD = 0;
            blastY = 80;
          }
          
          else
          {
            blast.Draw(blastX, blastY);
            blastY += 6;
          }
          
          ShipPicture.Draw(ShipX, ShipY);
          GraphABC.GraphABC.SetFontColor(System.Drawing.Color.Green);
          GraphABC.GraphABC.TextOut(ShipX, ShipY, ShipHP);
          // Until Space is pressed, the bomb rides 63 pixels right of the ship. Once it is
          // dropped, its x stays fixed.
          if (space == 0) bombX = ShipX + 63;
          if (space == 1)
          if ((checkPL() > 0) | (bombY > 500))
          {
            space = 0;
            bombY = 270;
          }
          
          else
          {
            bomb.Draw(bombX, bombY);
            bombY += bombDY;
          }
          
          if (ShipHP < 0) GameOver = 7;
          PABCSystem.PABCSystem.Sleep(1);
          GraphABC.GraphABC.Redraw();
        }
        // HP 0 keeps the round running; only a value below 0 sets 7. If that happens in the frame
        // of the sixth kill, the round is a loss. A Difficulty other than 1 to 3 prints no win
        // message.
        if (GameOver == 7)
        {
          GraphABC.GraphABC.SetFontSize(20);
          GraphABC.GraphABC.SetFontColor(System.Drawing.Color.Red);
          GraphABC.GraphABC.TextOut(5, 95, "Вы проиграли. Нажмите ентер и сыграйте еще раз.");
        }
        
        else
        {
          GraphABC.GraphABC.SetFontSize(10);
          GraphABC.GraphABC.SetFontColor(System.Drawing.Color.Green);
          switch (Difficulty)
          {
            case 1: 
            {
              GraphABC.GraphABC.TextOut(5, 95, "Вы победили (сложность: легко). Пройдите игру на более высокой сложности, чтобы получить приз.");
              GraphABC.GraphABC.TextOut(5, 120, "Можете нажать на ентер, и сыграть еще разок.");
              break;
            }
            
            case 2: 
            {
              GraphABC.GraphABC.TextOut(5, 95, "Вы победили (сложность: нормально). Скинте скрин разрабу игры, и он выдаст вам сижку при встрече.");
              GraphABC.GraphABC.TextOut(5, 120, "Можете нажать на ентер, и сыграть еще разок.");
              break;
            }
            
            case 3: 
            {
              GraphABC.GraphABC.TextOut(5, 95, "Вы победили (сложность: сложно). Скинте скрин разрабу игры, и он выдаст вам ДВЕ сижки при встрече.");
              GraphABC.GraphABC.TextOut(5, 120, "Можете нажать на ентер, и сыграть еще разок.");
              break;
            }
            
          }
        }
        
        GraphABC.GraphABC.Redraw();
        // This pauses until a line is entered, then the outer loop returns to the difficulty menu.
        PABCSystem.PABCSystem.Readln();
      }
    }
    
    public shipinsea()
    {
    }
    
    public static System.Boolean IsInitialized;
    
    public static void EnsureInitialized()
    {
      if (IsInitialized) return;
      IsInitialized = true;
      // IsInitialized is already set, so a repeated call returns at once. The locale goes into
      // __CONFIG__ before the modules start: PABCSystem, then GraphABCHelper, and GraphABC last,
      // which opens the window on its own thread.
      PABCSystem.PABCSystem.IsConsoleApplication = false;
      PABCSystem.PABCSystem.__CONFIG__.Add("locale","ru");
      PABCSystem.PABCSystem.__CONFIG__.Add("full_locale","ru-RU");
      PABCSystem_implementation______.PABCSystem_implementation______.__InitModule();
      GraphABCHelper_implementation______.GraphABCHelper_implementation______.__InitModule();
      GraphABC_implementation______.GraphABC_implementation______.StartGraphABC();
    }
    
    public static void EnsurePlaneArrays()
    {
      // Each collection is created only while still null, so a second call keeps the existing
      // planes and speeds.
      if (Planes == null) Planes = new PlaneCollection();
      if (PlaneSpeeds == null) PlaneSpeeds = new SpeedCollection();
    }
    
    public static void Main()
    {
      EnsureInitialized();
      EnsurePlaneArrays();
      RunGame();
    }
  }
  
}
namespace shipinsea
{
  public class GameMarkerAttribute : System.Attribute
  {
  }

  // Nested, so that shipinsea.PlaneCollection inside this namespace names a type of class shipinsea.
  public partial class shipinsea
  {
  public sealed partial class PlaneCollection : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<shipinsea.Plane>
  {
    /// <summary>
    /// There are ten slots indexed from 0. The game uses only the first seven: 0 to 5 as targets
    /// and 6 as the wreck.
    /// </summary>
    public shipinsea.Plane[] NullBasedArray;
    
    public PlaneCollection()
    {
      NullBasedArray = new shipinsea.Plane[10];
      System.Int32 i = 0;
      if (!(i >= 10))
      while (true)
      {
        // __Init runs on each of the 10 slots in place; the loop stops after i reaches 9.
        NullBasedArray[i].__Init();
        if (i >= 10 - 1)
        break;
        i++;
      }
      
    }
    
    public shipinsea.PlaneCollection Clone()
    {
      shipinsea.PlaneCollection res = new shipinsea.PlaneCollection();
      // The clone's constructor has already run __Init on its slots, and Array.Copy then
      // overwrites all 10 with this collection's elements.
      System.Array.Copy(NullBasedArray, res.NullBasedArray, 10);
      return res;
    }
    
    internal shipinsea.Plane get_val(System.Int32 index)
    {
      // An index from 1 to 10 maps to 0 to 9. Other values throw IndexOutOfRangeException.
      return NullBasedArray[index - 1];
    }
    
    internal void set_val(System.Int32 index, shipinsea.Plane value)
    {
      NullBasedArray[index - 1] = value;
    }
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((System.Collections.IEnumerable)NullBasedArray).GetEnumerator();
    }
    
    public System.Collections.Generic.IEnumerator<shipinsea.Plane> GetEnumerator()
    {
      return ((System.Collections.Generic.IEnumerable<shipinsea.Plane>)NullBasedArray).GetEnumerator();
    }
    
    public static System.Boolean op_Equality(shipinsea.PlaneCollection a, shipinsea.PlaneCollection b)
    {
      System.Int32 i = 0;
      while (true)
      {
        if (i >= 10) break;
        // Slots are compared one by one, and the first difference returns false. A null argument
        // throws when its array is read.
        if (shipinsea.Plane.op_Inequality(a.NullBasedArray[i], b.NullBasedArray[i])) return false;
        i++;
      }
      
      return true;
    }
    
    public static System.Boolean op_Inequality(shipinsea.PlaneCollection a, shipinsea.PlaneCollection b)
    {
      System.Int32 i = 0;
      while (true)
      {
        if (i >= 10) break;
        if (shipinsea.Plane.op_Inequality(a.NullBasedArray[i], b.NullBasedArray[i])) return true;
        i++;
      }
      
      return false;
    }
    
  }
  
  public sealed partial class SpeedCollection : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<System.Int32>
  {
    public System.Int32[] NullBasedArray;
    
    public SpeedCollection() => NullBasedArray = new System.Int32[10];
    
    public shipinsea.SpeedCollection Clone()
    {
      shipinsea.SpeedCollection res = new shipinsea.SpeedCollection();
      System.Array.Copy(NullBasedArray, res.NullBasedArray, 10);
      return res;
    }
    
    /// <summary>
    /// The indexer counts from 1 like get_val, so this[1] is NullBasedArray[0], and 0 or 11 throws
    /// IndexOutOfRangeException.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("index")]
    internal System.Int32 this[System.Int32 index]
    {
      get
      {
        return NullBasedArray[index - 1];
      }
      set
      {
        NullBasedArray[index - 1] = value;
      }
    }
    
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((System.Collections.IEnumerable)NullBasedArray).GetEnumerator();
    }
    
    public System.Collections.Generic.IEnumerator<System.Int32> GetEnumerator()
    {
      return ((System.Collections.Generic.IEnumerable<System.Int32>)NullBasedArray).GetEnumerator();
    }
    
    public static System.Boolean op_Equality(shipinsea.SpeedCollection a, shipinsea.SpeedCollection b)
    {
      System.Int32 i = 0;
      while (true)
      {
        if (i >= 10) break;
        if (a.NullBasedArray[i] != b.NullBasedArray[i]) return false;
        i++;
      }
      
      return true;
    }
    
    public static System.Boolean op_Inequality(shipinsea.SpeedCollection a, shipinsea.SpeedCollection b)
    {
      System.Int32 i = 0;
      while (true)
      {
        if (i >= 10) break;
        if (a.NullBasedArray[i] != b.NullBasedArray[i]) return true;
        i++;
      }
      
      return false;
    }
    
  }
  }
  
}
