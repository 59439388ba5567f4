/*
 * Moves a Windows Forms control across its form, or a whole form across the primary screen, on a
 * System.Threading.Timer, and reacts when it reaches an edge or another control or page. On each
 * tick, moveOneStep moves to the control's thread, turns elapsed time into whole-pixel steps
 * through calculateMoveDelta, and probes the strip the control is about to enter. It then raises
 * the matching hit event and applies the configured bounce rule. Settings live in the propDescs
 * array indexed by the ID_ constants, and OnPropertyChange copies them into working fields.
 * Construction builds the descriptors, OnDeserialize replays them and sets bLoaded, and
 * OnDeserialize2 computes the step and may start the timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using CyvoLix;
using System.Runtime.InteropServices;

namespace EPMover
{
    /// <summary>
    /// Serialization goes through GetObjectData and the protected deserializing constructor, and
    /// both hand the work to clsPerformerSerializer for this instance.
    /// </summary>
    [Serializable]
    public class Mover : IPerformer, Iepid, IProperties, ISerializable, IUIResource, IDeserialize2
    {
        /// <summary>
        /// The value returned by the Version property.
        /// </summary>
        private const short VERSION = 1;

        /// <summary>
        /// Event IDs must stay consecutive from IDE_HitObject. EventIDtoIndex subtracts this base,
        /// and initEvents, EventNames and EventDescs use the same order, so 100 maps to index 0 and
        /// 104 maps to index 4.
        /// </summary>
        private const int IDE_HitObject = 100;
        private const int IDE_HitLeft = 101;
        private const int IDE_HitTop = 102;
        private const int IDE_HitRight = 103;
        private const int IDE_HitBottom = 104;

        /// <summary>
        /// Method IDs are also indexes into objMethods and into the method text groups, and DO
        /// switches on them as nMethodID, so they must run from 0 to MethodCount - 1.
        /// </summary>
        private const int IDM_SetProp = 0;
        private const int IDM_Start = 1;
        private const int IDM_Stop = 2;
        private const int IDM_AssignActs = 3;

        /// <summary>
        /// Size of objMethods and of the two method text groups; getMethod rejects any index at or
        /// above it.
        /// </summary>
        private const int MethodCount = 4;

        /// <summary>
        /// Property IDs index propDescs, PROPNames and PROPDescs. OnPropertyChange switches on
        /// them, and OnDeserialize replays them from ID_Performer upward, skipping ID_Name.
        /// </summary>
        private const short ID_Name = 0;
        private const short ID_Performer = 1;
        private const short ID_Direction = 2;
        private const short ID_Speed = 3;
        private const short ID_RefreshRate = 4;
        private const short ID_AutoStart = 5;
        /// <summary>
        /// Each hit-action property feeds one bounceType field through OnPropertyChange, and
        /// moveOneStep picks among those fields by what was hit.
        /// </summary>
        private const short ID_HitAct_Left = 6;
        private const short ID_HitAct_Top = 7;
        private const short ID_HitAct_Right = 8;
        private const short ID_HitAct_Bottom = 9;
        private const short ID_HitAct_Obj = 10;
        /// <summary>
        /// Stopped and ObjectHit are written by the movement code itself: Start and Stop set
        /// Stopped, and hits or the indexer set ObjectHit.
        /// </summary>
        private const short ID_Stopped = 11;
        private const short ID_HitObject = 12;
        /// <summary>
        /// One more than the last property ID, and it sizes every property array, so a new property
        /// needs its ID below this count and the count raised to match.
        /// </summary>
        private const short PropertyCount = 13;
        /// <summary>
        /// Category number passed to every clsUIMessages group that InitUIRes builds.
        /// </summary>
        private const ushort CatID = 52;


        /// <summary>
        /// Which sides the current direction can hit. findHitType sets it from the direction in
        /// degrees, and both the probes in moveOneStep and the Bounce rule switch on it.
        /// </summary>
        enmHitType hitType;

        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static String TYPENAME;
        private static String sDesc;
        /// <summary>
        /// Default icon read from the resources in the static constructor; ImageIcon returns it
        /// when no instance icon is set.
        /// </summary>
        private static System.Drawing.Image DefImg;
        /// <summary>
        /// Number of events, set to 5 in the static constructor before it sizes the event arrays,
        /// and used for the size of every instance's EPevents.
        /// </summary>
        private static short eventCount;
        private static String[] EventNames;
        private static String[] EventDescs;


        /// <summary>
        /// One clsMethod for each IDM_ constant, shared by every instance; getMethod rebinds the
        /// owner on each call.
        /// </summary>
        private static clsMethod[] objMethods;
        /// <summary>
        /// English property names and descriptions, used as the default texts of the property text
        /// groups.
        /// </summary>
        private static String[] PROPNames;
        private static String[] PROPDescs;

        /// <summary>
        /// Localizable text groups built in InitUIRes and looked up by index through
        /// clsAppGlobals.objUIText.
        /// </summary>
        private static clsUIMessages objUIType;
        private static clsUIMessages objUIProperty;
        private static clsUIMessages objUIPropertyDesc;
        private static clsUIMessages objUIEvent;
        private static clsUIMessages objUIEventDesc;
        private static clsUIMessages objUIMethod;
        private static clsUIMessages objUIMethodDesc;

        /// <summary>
        /// Returns the handle of the window under a screen point. It is used when the moved control
        /// is a form, to find what lies beyond its edges.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        public static extern IntPtr WindowFromPoint(Point point);
        /// <summary>
        /// Milliseconds since the system started, as a 32-bit count; calculateMoveDelta measures
        /// each tick's elapsed time with it.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetTickCount")]
        public static extern uint GetTickCount();

        /// <summary>
        /// Normalizes the direction to [0, 360) and records which sides it can hit, plus the angles
        /// that mirror it off them. With screen y downward, 0 is right, 90 is down, 180 is left and
        /// 270 is up. bounceAngle1 mirrors off the first side named in hitType and bounceAngle2 off
        /// the second. For a = 30 (Right_Bottom) they are 150, which flips the horizontal part, and
        /// 330, which flips the vertical part. On the four exact axes only bounceAngle1 is set.
        /// </summary>
        private void findHitType(double a)
        {
            // Each loop adds or removes whole turns until the angle is in range, so -90 becomes
            // 270 and 450 becomes 90.
            for (; a < 0; a += 360) ;
            for (; a >= 360; a -= 360) ;
            // The axis values are tested with ==, so a direction such as 90.0000001 falls into a
            // diagonal case and gets two bounce angles.
            if (a == 0)
            {
                hitType = enmHitType.Right;
                bounceAngle1 = 180;
                return;
            }
            if (a > 0 && a < 90)
            {
                hitType = enmHitType.Right_Bottom;
                bounceAngle1 = 180 - a;
                bounceAngle2 = 360 - a;
                return;
            }
            if (a == 90)
            {
                hitType = enmHitType.Bottom;
                bounceAngle1 = 270;
                return;
            }
            if (a > 90 && a < 180)
            {
                hitType = enmHitType.Bottom_Left;
                bounceAngle1 = 360 - a;
                bounceAngle2 = 180 - a;
                return;
            }
            if (a == 180)
            {
                hitType = enmHitType.Left;
                bounceAngle1 = 0;
                return;
            }
            if (a > 180 && a < 270)
            {
                hitType = enmHitType.Left_Top;
                bounceAngle1 = 360 + 180 - a;
                bounceAngle2 = 360 - a;
                return;
            }
            if (a == 270)
            {
                hitType = enmHitType.Top;
                bounceAngle1 = 360 - 270;
                return;
            }
            {
                // Reached only for 270 < a < 360, which is up and to the right. For a = 300 the
                // angles are 60, which flips the vertical part for a top hit, and 240, which flips
                // the horizontal part for a right hit.
                hitType = enmHitType.Top_Right;
                bounceAngle1 = 360 - a;
                bounceAngle2 = 360 + 180 - a;
                return;
            }
        }

        /// <summary>
        /// Seeded from the clock and used only by the Random bounce rule.
        /// </summary>
        Random rnd = new Random((int)DateTime.Now.Ticks);
        /// <summary>
        /// Gate for moveOneStep. OnDeserialize sets it once every property has been replayed.
        /// OnClosing and any exception inside a step clear it, after which ticks return at once
        /// while the timer still runs.
        /// </summary>
        protected Boolean bLoaded = false;
        /// <summary>
        /// The control being moved, resolved from the Performer property. It is null until one is
        /// set, which keeps bCanMove false.
        /// </summary>
        System.Windows.Forms.Control ctrl = null;
        /// <summary>
        /// Non-null from Start until Stop. Start creates it only when it is null, and Stop disposes
        /// it and clears it.
        /// </summary>
        System.Threading.Timer timer = null;
        /// <summary>
        /// Direction in radians, kept in step with the Direction property in degrees; Math.PI / 2
        /// matches that property's default of 90.
        /// </summary>
        Double angle = Math.PI / 2;
        Double speed = 3;
        /// <summary>
        /// Holds seconds per step in calculateSpeed, but seconds since the previous tick in
        /// calculateMoveDelta; in both, pixels is speed times this value.
        /// </summary>
        Double refreshRate = 300.0 / 1000;
        /// <summary>
        /// GetTickCount value at the previous tick, or at Start for the first tick.
        /// </summary>
        uint LastTick = 0;
        Double pixels = 3;
        /// <summary>
        /// Timer interval in milliseconds, taken from the RefreshRate property and possibly
        /// lengthened by calculateSpeed.
        /// </summary>
        long period = 300;
        /// <summary>
        /// Whole pixels to move this tick on each axis. calculateSpeed sets them, and each call to
        /// calculateMoveDelta replaces them.
        /// </summary>
        int dx = 1;
        int dy = 1;
        /// <summary>
        /// Proposed new left and top of the control for this tick.
        /// </summary>
        int x = 0;
        int y = 0;
        /// <summary>
        /// Left and top before the move; together with right0 and bottom0 they mark where the probe
        /// strips begin.
        /// </summary>
        int x0 = 0;
        int y0 = 0;

        /// <summary>
        /// Fractional pixels not yet moved, carried across ticks so that slow speeds still move;
        /// Start resets them to zero.
        /// </summary>
        double xSum = 0;
        double ySum = 0;

        /// <summary>
        /// What was hit this tick; it picks which bounce setting applies.
        /// </summary>
        enmHitObject hitObject = enmHitObject.Left;
        /// <summary>
        /// The form that holds a non-form control, looked up again on each tick.
        /// </summary>
        System.Windows.Forms.Form page = null;
        /// <summary>
        /// The control or page found in the probe strip; the ObjectHit property reads it through
        /// the indexer.
        /// </summary>
        System.Windows.Forms.Control hitObj = null;
        /// <summary>
        /// The control or page found one pixel back from a hit, compared with hitObj to tell which
        /// face was struck.
        /// </summary>
        System.Windows.Forms.Control hitObjTest = null;
        /// <summary>
        /// True when the moved control is itself a Form. In that case it moves over the screen and
        /// the probes use screen coordinates.
        /// </summary>
        bool isPage = false;

        /// <summary>
        /// Probe coordinates are kept as fields. di walks along the axis of motion, and xPixel or
        /// yPixel walks across the control's extent.
        /// </summary>
        int xPixel = 0;
        int yPixel = 0;
        /// <summary>
        /// right and bottom are the edges after the proposed move, and right0 and bottom0 the edges
        /// before it, each computed as Left + Width or Top + Height.
        /// </summary>
        int right, bottom, right0, bottom0, di;

        /// <summary>
        /// Works out a per-tick step from RefreshRate and Speed and sets bCanMove. dPixelx holds
        /// the sine (vertical) part and dPixely the cosine (horizontal) part, which is why dPixely
        /// goes to dx. When the larger part is under one pixel, the period is lengthened so that
        /// axis moves exactly one pixel per tick, and the new period is written back to
        /// RefreshRate. Example: speed 3, period 300 and angle 0 give 0.9 pixels, so pixels becomes
        /// 1, refreshRate 1/3 and period 333, with dx = 1 and dy = 0.
        /// </summary>
        private void calculateSpeed()
        {
            // A zero or negative period or speed leaves bCanMove false and leaves dx and dy as
            // they were.
            if (period <= 0 || speed <= 0)
            {
                bCanMove = false;
                return;
            }
            refreshRate = ((Double)period) / 1000;
            pixels = refreshRate * speed;
            Double dPixelx = Math.Sin(angle) * pixels;
            Double dPixely = Math.Cos(angle) * pixels;
            // The larger of the two parts chooses the branch. On a tie the else branch runs, which
            // treats the vertical part as leading.
            if (Math.Abs(dPixely) > Math.Abs(dPixelx))
            {
                if (Math.Abs(dPixely) < 1)
                {
                    if (Math.Abs(Math.Cos(angle)) < 0.00001)
                    {
                        dx = 0;
                        dy = 0;
                    }
                    else
                    {
                        // Stretching the step to 1 / |cos| pixels makes the horizontal part
                        // exactly one pixel. The period grows in proportion, so the speed in
                        // pixels per second stays the same.
                        pixels = 1 / Math.Abs(Math.Cos(angle));
                        refreshRate = pixels / speed;
                        period = (long)(refreshRate * 1000);
                        // Writes the stretched period back to the RefreshRate property so that it
                        // shows the interval in use.
                        propDescs[ID_RefreshRate].objProperty.setProperty(period);
                        dx = Math.Sign(Math.Cos(angle));
                        dPixelx = Math.Sin(angle) * pixels;
                        // The smaller part is truncated when it is at least one pixel and zeroed
                        // when it is negligible. Otherwise it is raised to one pixel in its sign,
                        // so a slanted path still advances on both axes.
                        if (Math.Abs(dPixelx) >= 1)
                            dy = (int)dPixelx;
                        else if (Math.Abs(dPixelx) < 0.000001)
                            dy = 0;
                        else
                            dy = Math.Sign(dPixelx);
                    }
                }
                else
                {
                    // Both parts are truncated toward zero, so 2.7 pixels becomes 2 and -2.7
                    // becomes -2.
                    dx = (int)dPixely;
                    if (Math.Abs(dPixelx) >= 1) dy = (int)dPixelx;
                    else if (Math.Abs(dPixelx) < 0.000001) dy = 0;
                    else
                    {
                        dy = Math.Sign(dPixelx);
                    }
                }
            }
            else
            {
                // Same steps as above with the axes exchanged: here the vertical part leads.
                if (Math.Abs(dPixelx) < 1)
                {
                    if (Math.Abs(Math.Sin(angle)) < 0.00001)
                    {
                        dx = 0;
                        dy = 0;
                    }
                    else
                    {
                        // For angle 90, speed 3 and period 300, pixels becomes 1 and period 333,
                        // with dy = 1 and dx = 0, because cos 90° falls below the small threshold.
                        pixels = 1 / Math.Abs(Math.Sin(angle));
                        refreshRate = pixels / speed;
                        period = (long)(refreshRate * 1000);
                        propDescs[ID_RefreshRate].objProperty.setProperty(period);
                        dy = Math.Sign(Math.Sin(angle));
                        dPixely = Math.Cos(angle) * pixels;
                        if (Math.Abs(dPixely) >= 1)
                            dx = (int)dPixely;
                        else if (Math.Abs(dPixely) < 0.000001)
                            dx = 0;
                        else
                            dx = Math.Sign(dPixely);
                    }
                }
                else
                {
                    dy = (int)dPixelx;
                    if (Math.Abs(dPixely) >= 1) dx = (int)dPixely;
                    else if (Math.Abs(dPixely) < 0.0000001) dx = 0;
                    else
                    {
                        dx = Math.Sign(dPixely);
                    }
                }
            }
            // Movement needs a control and a nonzero step; calculateMoveDelta replaces this flag
            // on each tick.
            bCanMove = (ctrl != null) && ((Math.Abs(dx) > 0) || (Math.Abs(dy) > 0));
        }
        /// <summary>
        /// Set by calculateSpeed and calculateMoveDelta; moveOneStep returns early when it is
        /// false.
        /// </summary>
        Boolean bCanMove = false;
        /// <summary>
        /// bHit marks an edge hit and bHitObj a hit on a control or page; both are cleared at the
        /// start of each step.
        /// </summary>
        Boolean bHit = false;
        Boolean bHitObj = false;

        /// <summary>
        /// Returns whether |x| &gt; |y| without calling Math.Abs. Values of the same sign are
        /// compared directly, and for mixed signs the sign of x + y tells which one has the larger
        /// magnitude. For (-3, 2) the sum is -1, so x, the negative one, is larger and the result
        /// is true; for (1, -1) the sum is 0 and the result is false.
        /// </summary>
        private Boolean absGreat(Double x, Double y)
        {
            if (x <= 0 && y <= 0)
            {
                if (x == y) return false;
                return (x < y);
            }
            if (x >= 0 && y >= 0)
            {
                if (x == y) return false;
                return (x > y);
            }
            // Reached only when one value is negative and the other is positive.
            Double dd = x + y;
            if (dd == 0) return false;
            if (dd > 0)
                return (x > 0);
            return x < 0;

        }
        /// <summary>
        /// Same as absGreat but true on equal magnitudes, so (1, 1), (-1, 1) and (0, 0) all give
        /// true.
        /// </summary>
        private Boolean absGreatEQ(Double x, Double y)
        {
            if (x <= 0 && y <= 0)
            {
                if (x == y) return true;
                return (x < y);
            }
            if (x >= 0 && y >= 0)
            {
                if (x == y) return true;
                return (x > y);
            }
            Double dd = x + y;
            if (dd == 0) return true;
            if (dd > 0)
                return (x > 0);
            return x < 0;
        }


        /// <summary>
        /// Bounce rule for each target, read from the hit-action properties; each starts as Stop
        /// until OnPropertyChange sets it.
        /// </summary>
        enmBounceType bounceTypeLeft = enmBounceType.Stop;
        enmBounceType bounceTypeTop = enmBounceType.Stop;
        enmBounceType bounceTypeRight = enmBounceType.Stop;
        enmBounceType bounceTypeBottom = enmBounceType.Stop;
        enmBounceType bounceTypeObject = enmBounceType.Stop;


        /// <summary>
        /// Which face of the control made contact. It chooses the side event and, for diagonal
        /// directions, which bounce angle applies.
        /// </summary>
        enmHitSide hitSide = enmHitSide.Bottom;
        /// <summary>
        /// Mirror angles in degrees from findHitType, used by the Bounce rule.
        /// </summary>
        double bounceAngle1 = 0;
        double bounceAngle2 = 0;
        /// <summary>
        /// Time-based step. It converts the milliseconds since the last call into pixels, adds
        /// them to xSum/ySum, and moves only the whole-pixel part. The larger axis decides whether
        /// a move happens at all. The smaller axis moves only once it has also reached a whole
        /// pixel.
        /// </summary>
        private void calculateMoveDelta()
        {
            // Same guard as in calculateSpeed: a zero or negative period or speed stops movement.
            if (period <= 0 || speed <= 0)
            {
                bCanMove = false;
                return;
            }
            uint tick = GetTickCount();
            // The unsigned difference is the time passed also when the count has wrapped around;
            // none when it has not advanced.
            refreshRate = unchecked(tick - LastTick) / 1000.0;
            LastTick = tick;
            {
                // Example at 90 degrees and 3 pixels per second with 300 ms between ticks. Each
                // tick adds 0.9 to ySum, so the first tick moves nothing. The second tick sees
                // 1.8, moves dy = 1 and keeps 0.8.
                pixels = refreshRate * speed;
                double dy = Math.Sin(angle) * pixels;
                double dx = Math.Cos(angle) * pixels;
                xSum += dx;
                ySum += dy;

                // Rebinding the locals to the running totals makes the rest of the method work on
                // all pending movement, not just this tick's share.
                dx = xSum;
                dy = ySum;

                // Cleared first so that a tick below one pixel on the leading axis reports no
                // movement.
                this.dx = 0;
                this.dy = 0;
                // The axis with the larger pending magnitude leads; on a tie the vertical branch
                // below runs.
                if (absGreat(dx, dy))
                {
                    // The larger axis is still under one pixel. Nothing moves, and xSum/ySum
                    // keep the part for the next call.
                    if (absGreat(1, dx))
                    {
                    }
                    else
                    {
                        // The cast truncates toward zero, so only whole pixels move and the
                        // fraction stays in the total with its sign: an xSum of -1.7 moves -1 and
                        // keeps -0.7.
                        this.dx = (int)dx;
                        xSum -= this.dx;
                        // absGreatEQ is used, so exactly one pixel pending on this axis is enough
                        // to move it.
                        if (absGreatEQ(dy, 1))
                        {
                            this.dy = (int)dy;
                            ySum -= this.dy;
                        }
                    }
                }
                else
                {
                    // The vertical axis leads here: same steps with the roles of x and y
                    // exchanged.
                    if (absGreat(1, dy))
                    {
                    }
                    else
                    {
                        this.dy = (int)dy;
                        ySum -= this.dy;
                        if (absGreatEQ(dx, 1))
                        {
                            this.dx = (int)dx;
                            xSum -= this.dx;
                        }
                    }
                }
                // A tick that only gathers fractions leaves bCanMove false, and moveOneStep then
                // skips the whole hit test.
                bCanMove = (ctrl != null) && ((this.dx != 0) || (this.dy != 0));
            }
            if (this.dy == 128849018)
                this.dy = 0;
        }
        /// <summary>
        /// Disposes the timer and marks the Stopped property true, and does nothing when no timer
        /// exists. Errors from Dispose are swallowed, so the timer field is cleared even when
        /// disposal fails.
        /// </summary>
        private void Stop()
        {
            if (timer != null)
            {
                try
                {
                    timer.Dispose();
                }
                catch
                {
                }
                timer = null;
                propDescs[ID_Stopped].objProperty.setProperty(true);
            }
        }
        /// <summary>
        /// Backing store for the ParentID property.
        /// </summary>
        int nParentID = 0;

        /// <summary>
        /// Per-instance icon; when it is null, ImageIcon falls back to the shared DefImg.
        /// </summary>
        System.Drawing.Image instImg = null;
        /// <summary>
        /// Backing store for the ID property.
        /// </summary>
        int nID = 0;

        /// <summary>
        /// Events exposed to the host. The array is sized from the static eventCount, which the
        /// static constructor has already set to 5 before any instance exists.
        /// </summary>
        IEvent[] EPevents = new IEvent[eventCount];

        /// <summary>
        /// The event objects that moveOneStep fires directly; initEvents also puts them in EPevents
        /// so that lookups by ID reach the same objects.
        /// </summary>
        clsEPEvent eHitObject = new clsEPEvent(IDE_HitObject);
        clsEPEvent eHitLeft = new clsEPEvent(IDE_HitLeft);
        clsEPEvent eHitTop = new clsEPEvent(IDE_HitTop);
        clsEPEvent eHitRight = new clsEPEvent(IDE_HitRight);
        clsEPEvent eHitBottom = new clsEPEvent(IDE_HitBottom);

        /// <summary>
        /// Backing store for the GroupOwner property.
        /// </summary>
        IEPUIDesigner grpOwner = null;

        /// <summary>
        /// Begins moving if not already moving. It resets the pixel remainders, sets the tick
        /// baseline, creates a timer that fires at once and then every period milliseconds, and
        /// marks Stopped false. Calling it while running changes nothing, so a new period needs
        /// Stop first, as the RefreshRate handler does.
        /// </summary>
        private void Start()
        {
            if (timer == null)
            {
                xSum = 0;
                ySum = 0;
                // The baseline is taken before the timer is created, so the first tick measures
                // from the start.
                LastTick = GetTickCount();
                timer = new System.Threading.Timer(moveOneStep, null, 0, period);
                propDescs[ID_Stopped].objProperty.setProperty(false);
            }
        }
        /// <summary>
        /// Runs one tick. It computes the proposed position, checks it against edges and other
        /// controls or pages, then either moves the control or raises hit events and applies the
        /// bounce rule. On a hit the control stays where it is this tick, except under the None
        /// rule on an object hit. A new direction takes effect from the next tick.
        /// </summary>
        private void moveOneStep(Object v)
        {
            // Returns until OnDeserialize has run, and again after OnClosing or a failed step.
            if (!bLoaded)
                return;
            try
            {
                // The step runs on the thread of the control it moves, as Windows Forms needs; a
                // step queued before Stop does nothing.
                if (ctrl != null && ctrl.InvokeRequired)
                {
                    ctrl.BeginInvoke(new System.Threading.TimerCallback(moveOneStep), v);
                    return;
                }
                if (timer == null)
                    return;
                // Movement follows elapsed time rather than the tick count, so late or delayed
                // ticks still cover the right distance.
                calculateMoveDelta();
                if (!bCanMove) return;
                // Proposed position. Edges are computed for both the old and the new position so
                // that the probes cover only the strip newly entered.
                x = ctrl.Left + dx;
                y = ctrl.Top + dy;
                // Hit flags start false on each tick; only the checks below set them.
                bHit = false;
                bHitObj = false;
                x0 = ctrl.Left;
                y0 = ctrl.Top;
                right0 = ctrl.Left + ctrl.Width;
                bottom0 = ctrl.Top + ctrl.Height;
                right = x + ctrl.Width;
                bottom = y + ctrl.Height;

                IntPtr handle;
                // A form moves in screen coordinates and is tested against the primary screen and
                // other pages. Every path in this branch jumps to L_Hit_Object, so the form-based
                // code below serves only ordinary controls.
                if (isPage)
                {
                    // Without a way to map window handles to pages, no hit test is done and the
                    // form moves freely.
                    if (clsAppGlobals.FindPageByHandle == null)
                        goto L_Hit_Object;

                    // Each case first checks the screen edge, then scans the strip beyond the
                    // leading edge pixel by pixel. Diagonal cases do this for one side and, if
                    // nothing was found, for the other.
                    switch (hitType)
                    {
                        case enmHitType.Right:
                            {
                                // A right edge at or beyond the primary screen width counts as a
                                // hit, and the form is not moved this tick.
                                if (right >= Screen.PrimaryScreen.Bounds.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                // Scans each column from just past the old right edge to the new
                                // one, top to bottom over the form's height, and stops at the
                                // first page found.
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            // Any window under the point that maps to a page
                                            // counts as a hit.
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Right;
                                                // Records the page for the ObjectHit property.
                                                propDescs[ID_HitObject].objProperty.setProperty(hitObj);
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                goto L_Hit_Object;
                            }
                        // Right is tested before bottom, so when both would be hit only the right
                        // one is reported.
                        case enmHitType.Right_Bottom:
                            {
                                if (right >= Screen.PrimaryScreen.Bounds.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                // Looks one column back. If the same page is there
                                                // too, it lies below the form rather than beside it,
                                                // so the contact counts as a bottom hit.
                                                handle = WindowFromPoint(new Point(di - 1, yPixel));
                                                if (handle != IntPtr.Zero)
                                                {
                                                    hitObjTest = clsAppGlobals.FindPageByHandle(handle);
                                                }

                                                bHitObj = true;
                                                if (hitObjTest == hitObj)
                                                {
                                                    hitSide = enmHitSide.Bottom;
                                                }
                                                else
                                                {
                                                    hitSide = enmHitSide.Right;
                                                }
                                                propDescs[ID_HitObject].objProperty.setProperty(hitObj);
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                // Reached only when nothing was found to the right.
                                if (bottom >= Screen.PrimaryScreen.Bounds.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    bHit = true;
                                    hitObject = enmHitObject.Bottom;
                                    goto L_Hit_Object;
                                }
                                // Scans each row from just past the old bottom edge to the new
                                // one, left to right over the form's width.
                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Bottom;
                                                propDescs[ID_HitObject].objProperty.setProperty(hitObj);
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Bottom:
                            {
                                if (bottom >= Screen.PrimaryScreen.Bounds.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    bHit = true;
                                    hitObject = enmHitObject.Bottom;
                                    goto L_Hit_Object;
                                }

                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Bottom;
                                                propDescs[ID_HitObject].objProperty.setProperty(hitObj);
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // For this direction, bottom is tested before left.
                        case enmHitType.Bottom_Left:
                            {
                                if (bottom >= Screen.PrimaryScreen.Bounds.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    bHit = true;
                                    hitObject = enmHitObject.Bottom;
                                    goto L_Hit_Object;
                                }
                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = right; xPixel >= x; xPixel--)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                // Looks one row up. If the same page is there, it
                                                // lies beside the form, so the contact counts as a
                                                // left hit.
                                                handle = WindowFromPoint(new Point(xPixel, di - 1));
                                                if (handle != IntPtr.Zero)
                                                {
                                                    hitObjTest = clsAppGlobals.FindPageByHandle(handle);
                                                }
                                                else
                                                {
                                                    hitObjTest = null;
                                                }
                                                if (hitObjTest == hitObj)
                                                {
                                                    hitSide = enmHitSide.Left;
                                                }
                                                else
                                                {
                                                    hitSide = enmHitSide.Bottom;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                // An x at or below 0 means the left screen edge has been reached.
                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    bHit = true;
                                    hitObject = enmHitObject.Left;
                                    goto L_Hit_Object;
                                }
                                // Scans columns leftward, from just left of the old left edge to
                                // the new one.
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Left;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Left:
                            {
                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    hitObject = enmHitObject.Left;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Left;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // For this direction, left is tested before top.
                        case enmHitType.Left_Top:
                            {
                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    hitObject = enmHitObject.Left;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    // Rows are scanned from the bottom upward, ending just below
                                    // y.
                                    for (yPixel = bottom; yPixel > y; yPixel--)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                // Looks one column to the right. If the same page is
                                                // there, it lies above the form, so the contact
                                                // counts as a top hit.
                                                handle = WindowFromPoint(new Point(di + 1, yPixel));
                                                if (handle != IntPtr.Zero)
                                                {
                                                    hitObjTest = clsAppGlobals.FindPageByHandle(handle);
                                                }
                                                else
                                                {
                                                    hitObjTest = null;
                                                }
                                                if (hitObjTest == hitObj)
                                                {
                                                    hitSide = enmHitSide.Top;
                                                }
                                                else
                                                {
                                                    hitSide = enmHitSide.Left;
                                                }
                                                bHitObj = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                // Reached only when nothing was found to the left.
                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                // Scans rows upward, from just above the old top edge to the new
                                // one.
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Top;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Top:
                            {
                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Top;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // For this direction, top is tested before right.
                        case enmHitType.Top_Right:
                            {
                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(xPixel, di));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                // Looks one row down. If the same page is there, it
                                                // lies beside the form, so the contact counts as a
                                                // right hit.
                                                handle = WindowFromPoint(new Point(xPixel, di + 1));
                                                if (handle != IntPtr.Zero)
                                                {
                                                    hitObjTest = clsAppGlobals.FindPageByHandle(handle);
                                                }
                                                else
                                                {
                                                    hitObjTest = null;
                                                }
                                                if (hitObjTest == hitObj)
                                                {
                                                    hitSide = enmHitSide.Right;
                                                }
                                                else
                                                {
                                                    hitSide = enmHitSide.Top;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                if (right >= Screen.PrimaryScreen.Bounds.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        handle = WindowFromPoint(new Point(di, yPixel));
                                        if (handle != IntPtr.Zero)
                                        {
                                            hitObj = clsAppGlobals.FindPageByHandle(handle);
                                            if (hitObj != null)
                                            {
                                                bHitObj = true;
                                                hitSide = enmHitSide.Right;
                                                break;
                                            }
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // Any other hit type skips the test, and the form moves freely.
                        default:
                            goto L_Hit_Object;
                    }
                }
                // An ordinary control is tested against its form's client area. With no form, or a
                // disposed one, no hit test runs and the control moves.
                page = ctrl.FindForm();
                if (page != null && !page.IsDisposed)
                {
                    switch (hitType)
                    {
                        case enmHitType.Right:
                            {
                                // The right edge is reached when the new right edge is at or past
                                // the client width, and the control stays where it is.
                                if (right >= page.ClientSize.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                // GetChildAtPoint takes client coordinates and returns the form's
                                // direct child at that point, if any; the first one found in the
                                // strip is the hit.
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        // Stops scanning this row if the form has been disposed
                                        // during the step.
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Right;
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                            }
                            goto L_Hit_Object;
                        // Here too, right is tested before bottom.
                        case enmHitType.Right_Bottom:
                            {
                                if (right >= page.ClientSize.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        if (page.IsDisposed) break;

                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            if (page.IsDisposed) break;
                                            // Looks one column back. The same child there means it
                                            // lies below, so the contact counts as a bottom hit.
                                            hitObjTest = page.GetChildAtPoint(new Point(di - 1, yPixel));
                                            if (hitObjTest == hitObj)
                                            {
                                                hitSide = enmHitSide.Bottom;
                                            }
                                            else
                                            {
                                                hitSide = enmHitSide.Right;
                                            }
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                // Reached only when nothing was found to the right.
                                if (bottom >= page.ClientSize.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    hitObject = enmHitObject.Bottom;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        if (page.IsDisposed)
                                            break;

                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Bottom;
                                            break;
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Bottom:
                            {
                                if (bottom >= page.ClientSize.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    hitObject = enmHitObject.Bottom;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }

                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Bottom;
                                            break;
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // Bottom is tested before left.
                        case enmHitType.Bottom_Left:
                            {
                                if (bottom >= page.ClientSize.Height)
                                {
                                    hitSide = enmHitSide.Bottom;
                                    hitObject = enmHitObject.Bottom;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = bottom0 + 1; di <= bottom; di++)
                                {
                                    for (xPixel = right; xPixel >= x; xPixel--)
                                    {
                                        if (page.IsDisposed)
                                            break;

                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            if (page.IsDisposed)
                                                break;
                                            // Looks one row up. The same child there means it lies
                                            // beside, so the contact counts as a left hit.
                                            hitObjTest = page.GetChildAtPoint(new Point(xPixel, di - 1));
                                            if (hitObjTest == hitObj)
                                            {
                                                hitSide = enmHitSide.Left;
                                            }
                                            else
                                            {
                                                hitSide = enmHitSide.Bottom;
                                            }
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    hitObject = enmHitObject.Left;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        if (page.IsDisposed) break;

                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Left;
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Left:
                            {
                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    hitObject = enmHitObject.Left;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        if (page.IsDisposed)
                                            break;
                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Left;
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // Left is tested before top.
                        case enmHitType.Left_Top:
                            {
                                if (x <= 0)
                                {
                                    hitSide = enmHitSide.Left;
                                    hitObject = enmHitObject.Left;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = x0 - 1; di >= x; di--)
                                {
                                    for (yPixel = bottom; yPixel > y; yPixel--)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            if (page.IsDisposed) break;
                                            // Looks one column to the right. The same child there
                                            // means it lies above, so the contact counts as a top
                                            // hit.
                                            hitObjTest = page.GetChildAtPoint(new Point(di + 1, yPixel));
                                            if (hitObjTest == hitObj)
                                            {
                                                hitSide = enmHitSide.Top;
                                            }
                                            else
                                            {
                                                hitSide = enmHitSide.Left;
                                            }
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Top;
                                            break;
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        case enmHitType.Top:
                            {
                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Top;
                                            break;
                                        }
                                    }
                                    if (bHitObj) goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                        // Top is tested before right.
                        case enmHitType.Top_Right:
                            {
                                if (y <= 0)
                                {
                                    hitSide = enmHitSide.Top;
                                    hitObject = enmHitObject.Top;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = y0 - 1; di >= y; di--)
                                {
                                    for (xPixel = x; xPixel <= right; xPixel++)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(xPixel, di));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            if (page.IsDisposed) break;
                                            // Looks one row down. The same child there means it
                                            // lies beside, so the contact counts as a right hit.
                                            hitObjTest = page.GetChildAtPoint(new Point(xPixel, di + 1));
                                            if (hitObjTest == hitObj)
                                            {
                                                hitSide = enmHitSide.Right;
                                            }
                                            else
                                            {
                                                hitSide = enmHitSide.Top;
                                            }
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        break;
                                }
                                if (bHitObj)
                                    goto L_Hit_Object;

                                if (right >= page.ClientSize.Width)
                                {
                                    hitSide = enmHitSide.Right;
                                    hitObject = enmHitObject.Right;
                                    bHit = true;
                                    goto L_Hit_Object;
                                }
                                for (di = right0 + 1; di <= right; di++)
                                {
                                    for (yPixel = y; yPixel <= bottom; yPixel++)
                                    {
                                        if (page.IsDisposed) break;
                                        hitObj = page.GetChildAtPoint(new Point(di, yPixel));
                                        if (hitObj != null)
                                        {
                                            bHitObj = true;
                                            hitSide = enmHitSide.Right;
                                            break;
                                        }
                                    }
                                    if (bHitObj)
                                        goto L_Hit_Object;
                                }
                                goto L_Hit_Object;
                            }
                    }
                }
                // All paths meet here. An object hit raises only HitObject and selects the object
                // bounce rule, while an edge hit raises the event for hitSide and selects that
                // edge's rule. With neither kind of hit, the control moves to the proposed
                // position.
                L_Hit_Object:
                if (bHitObj)
                {
                    // Replaces any edge kind so that bounceTypeObject applies; hitSide still says
                    // which face made contact.
                    hitObject = enmHitObject.Object;
                    // Fired before the bounce is applied, with this instance as sender, so
                    // handlers see the old direction and can read ObjectHit.
                    eHitObject.epHandler(this, new EventArgs());
                }
                if (bHit)
                {
                    // Edge events follow hitSide, which was set together with bHit.
                    switch (hitSide)
                    {
                        case enmHitSide.Bottom:
                            eHitBottom.epHandler(this, new EventArgs());
                            break;
                        case enmHitSide.Left:
                            eHitLeft.epHandler(this, new EventArgs());
                            break;
                        case enmHitSide.Right:
                            eHitRight.epHandler(this, new EventArgs());
                            break;
                        case enmHitSide.Top:
                            eHitTop.epHandler(this, new EventArgs());
                            break;
                    }
                }
                if (bHitObj || bHit)
                {
                    enmBounceType bounceType;
                    // The bounce rule comes from whatever was hit; the default case only guards
                    // unknown values.
                    switch (hitObject)
                    {
                        case enmHitObject.Left:
                            bounceType = bounceTypeLeft;
                            break;
                        case enmHitObject.Top:
                            bounceType = bounceTypeTop;
                            break;
                        case enmHitObject.Right:
                            bounceType = bounceTypeRight;
                            break;
                        case enmHitObject.Bottom:
                            bounceType = bounceTypeBottom;
                            break;
                        case enmHitObject.Object:
                            bounceType = bounceTypeObject;
                            break;
                        default:
                            bounceType = enmBounceType.Stop;
                            break;
                    }
                    Double a = 0;
                    switch (bounceType)
                    {
                        // An object hit lets the control move into the object's area, while an
                        // edge hit leaves it in place. On an edge, the hit event then fires again
                        // on each later tick whose step reaches that edge.
                        case enmBounceType.None:
                            {
                                if (bHitObj)
                                    ctrl.Location = new Point(x, y);
                            }
                            return;
                        // None and Stop keep the direction.
                        case enmBounceType.Stop:
                            {
                                // Stop disposes the timer, so no further ticks run until Start.
                                Stop();
                                return;
                            }
                        case enmBounceType.Bounce:
                            {
                                // Diagonal directions pick the mirror angle for the face that was
                                // hit; straight directions use bounceAngle1.
                                switch (hitType)
                                {
                                    case enmHitType.Right_Bottom:
                                        if (hitSide == enmHitSide.Right)
                                        {
                                            a = bounceAngle1;
                                        }
                                        else
                                        {
                                            a = bounceAngle2;
                                        }
                                        break;
                                    case enmHitType.Bottom_Left:
                                        if (hitSide == enmHitSide.Bottom)
                                        {
                                            a = bounceAngle1;
                                        }
                                        else
                                        {
                                            a = bounceAngle2;
                                        }
                                        break;
                                    case enmHitType.Left_Top:
                                        if (hitSide == enmHitSide.Left)
                                        {
                                            a = bounceAngle1;
                                        }
                                        else
                                        {
                                            a = bounceAngle2;
                                        }
                                        break;
                                    case enmHitType.Top_Right:
                                        if (hitSide == enmHitSide.Top)
                                        {
                                            a = bounceAngle1;
                                        }
                                        else
                                        {
                                            a = bounceAngle2;
                                        }
                                        break;
                                    default:
                                        a = bounceAngle1;
                                        break;
                                }
                                break;
                            }
                        case enmBounceType.Reverse:
                            {
                                // Reverse reads the stored Direction in degrees and turns it by
                                // 180 while keeping its sign. For example, 30 becomes 210, 270
                                // becomes 90, -90 becomes -270 and -200 becomes -20.
                                a = CyvoLix.clsProperty.ToDouble(propDescs[ID_Direction].objProperty.getCoreValue());
                                if (a >= 0)
                                {
                                    if (a > 180)
                                    {
                                        a -= 180;
                                    }
                                    else
                                    {
                                        a += 180;
                                    }
                                }
                                else
                                {
                                    if (a < -180)
                                    {
                                        a += 180;
                                    }
                                    else
                                    {
                                        a -= 180;
                                    }
                                }
                                break;
                            }
                        // A random new direction pointing away from the side hit, with screen y
                        // downward. For a bottom hit it is strictly inside (180, 360), which is
                        // upward. For a left hit it is -88 to 90, which is rightward. For a right
                        // hit it is 92 to 270, which is leftward. For a top hit it is [0, 180),
                        // which is downward.
                        case enmBounceType.Random:
                            {
                                switch (hitSide)
                                {
                                    case enmHitSide.Bottom:
                                        // NextDouble is in [0, 1), so a draw of 0 would give
                                        // exactly 180, a horizontal direction; the loop draws
                                        // again until the angle is strictly inside the range.
                                        do
                                        {
                                            a = 180 + rnd.NextDouble() * 180;
                                        }
                                        while (a <= 180 || a >= 360);
                                        break;
                                    case enmHitSide.Left:
                                        a = -88 + rnd.NextDouble() * 178;
                                        break;
                                    case enmHitSide.Right:
                                        a = 92 + rnd.NextDouble() * 178;
                                        break;
                                    case enmHitSide.Top:
                                        do
                                        {
                                            a = rnd.NextDouble() * 180;
                                        }
                                        while (a >= 180);
                                        break;
                                }
                                break;
                            }
                        // Any other rule leaves both direction and position unchanged.
                        default:
                            return;
                    }
                    // Applies the new direction. findHitType sets the sides it can hit and angle
                    // drives the step. The Direction property is updated so that Reverse and the
                    // host see it, and calculateSpeed sets bCanMove and the period.
                    findHitType(a);
                    angle = a * Math.PI / 180;
                    propDescs[ID_Direction].objProperty.setProperty(a);
                    calculateSpeed();
                }
                else
                {
                    ctrl.Location = new Point(x, y);
                }
            }
            catch
            {
                // Any failure turns off further steps by clearing bLoaded; the timer itself is not
                // disposed here.
                bLoaded = false;
            }
        }
        #region IPerformer 成员

        /// <summary>
        /// Builds what all instances share: the default icon from resources, the type name and
        /// description, event and method definitions, and the localizable text groups. InitUIRes
        /// runs last because it copies from PROPNames, EventNames and objMethods. eventCount is set
        /// before the arrays it sizes.
        /// </summary>
        static Mover()
        {
            // The resource manager is tied to this type, so the icon is read from the resources
            // embedded for Mover.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Mover));
            DefImg = (System.Drawing.Image)(resources.GetObject("picMover.Image"));
            TYPENAME = "Mover";
            sDesc = "Moves a performer over its page, or a page over the screen, and tells when it hits an edge or another performer.";
            eventCount = 5;
            EventNames = new String[eventCount];
            EventDescs = new String[eventCount];
            objMethods = new clsMethod[MethodCount];
            PROPNames = new String[PropertyCount];
            PROPDescs = new String[PropertyCount];
            initPropertyNames();
            initMethodEventNames();
            InitUIRes();
        }

        /// <summary>
        /// Creates the descriptors and events. The working fields keep their defaults until
        /// properties are applied through OnPropertyChange.
        /// </summary>
        public Mover()
        {
            Init();
        }

        /// <summary>
        /// Shared by both constructors, so a deserialized instance has its descriptors before the
        /// serializer loads values into them.
        /// </summary>
        void Init()
        {
            initPropertyTypes();
            initEvents();
        }

        /// <summary>
        /// Fills the English event names and descriptions that InitUIRes uses as default texts, and
        /// builds the four method definitions with their parameter types.
        /// </summary>
        private static void initMethodEventNames()
        {
            EventNames[0] = "HitObject";
            EventDescs[0] = "Occurs when the performer hits another performer.";

            EventNames[1] = "HitLeft";
            EventDescs[1] = "Occurs when the performer hits the left side of the page/screen.";

            EventNames[2] = "HitTop";
            EventDescs[2] = "Occurs when the performer hits the top side of the page/screen.";

            EventNames[3] = "HitRight";
            EventDescs[3] = "Occurs when the performer hits the right side of the page/screen.";

            EventNames[4] = "HitBottom";
            EventDescs[4] = "Occurs when the performer hits the bottom side of the page/screen.";

            // SetProp takes a property of this performer and a value to set; DO reads them as
            // methodParams[0] and methodParams[1].
            objMethods[IDM_SetProp] = new clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            objMethods[IDM_SetProp].setParamDesc(0, "Property", "The property to change");
            clsPropPerformerPropDesc propDesc0 = new clsPropPerformerPropDesc();
            propDesc0.bRestrictToOwner = true;
            propDesc0.nAttributes = (short)PropertyAttribute.openValue;
            propDesc0.bAllowInPlaceEdit = false;
            objMethods[IDM_SetProp].setParameterType(0, propDesc0);
            objMethods[IDM_SetProp].setParamDesc(1, "Value", "The value to set the property to");
            objMethods[IDM_SetProp].setParameterType(1, new clsPropertyDesc());

            objMethods[IDM_Start] = new clsMethod("Start", "Start moving the performer.", IDM_Start, 0);
            objMethods[IDM_Stop] = new clsMethod("Stop", "Stop moving the performer.", IDM_Stop, 0);

            // AssignActions takes an event of this performer and the actions to attach. Its event
            // parameter starts at HitObject, with a performer whose control and page IDs are 0.
            objMethods[IDM_AssignActs] = new clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            objMethods[IDM_AssignActs].setParamDesc(0, "Event", "The event to assign the actions to.");
            clsEventID evID0 = new clsEventID();
            clsPerformer perf0 = new clsPerformer();
            perf0.ControlID = 0;
            perf0.PageID = 0;
            evID0.EventID = IDE_HitObject;
            evID0.EventOwner = perf0;
            clsPropEventDesc propDesc1 = new clsPropEventDesc(0, false, evID0);
            propDesc1.bWritableEvent = false;
            objMethods[IDM_AssignActs].setParameterType(0, propDesc1);
            objMethods[IDM_AssignActs].setParamDesc(1, "Actions", "The action(s) to be assigned to the event.");
            objMethods[IDM_AssignActs].setParameterType(1, new clsPropActionsDesc(1, false, null));
        }
        /// <summary>
        /// Maps an event ID to its position: 100 gives 0 and 104 gives 4. An ID of 105 or more
        /// gives -1, and IDs below 100 give negative numbers, which callers reject through their
        /// range checks.
        /// </summary>
        public static int EventIDtoIndex(int ID)
        {
            int id = ID - IDE_HitObject;
            if (id >= eventCount)
            {
                id = -1;
            }
            return id;
        }
        /// <summary>
        /// The order must match EventNames and the IDE_ constants, because getEventByID indexes
        /// this array through EventIDtoIndex.
        /// </summary>
        private void initEvents()
        {
            EPevents[0] = eHitObject;
            EPevents[1] = eHitLeft;
            EPevents[2] = eHitTop;
            EPevents[3] = eHitRight;
            EPevents[4] = eHitBottom;
        }

        /// <summary>
        /// Replaces the event the host sees at that position. moveOneStep keeps firing the eHit
        /// fields, so a replacement affects lookups through EPevents only.
        /// </summary>
        public void SetEventObject(int index, IEvent ev)
        {
            EPevents[index] = ev;
        }

        public short Version
        {
            get { return VERSION; }
        }

        public int ParentID
        {
            get
            {
                return nParentID;
            }
            set
            {
                nParentID = value;
            }
        }

        public void OnLanguageChange()
        {
        }

        /// <summary>
        /// Writes the current name back to the Name property, so a null name becomes an empty
        /// string.
        /// </summary>
        public void setDefault()
        {
            String s = InstanceName;
            propDescs[ID_Name].objProperty.setProperty(s);
        }
        /// <summary>
        /// Runs after loading. It replays every property except Name through OnPropertyChange to
        /// fill the working fields, then sets bLoaded so that ticks may run. bLoaded is still false
        /// during the replay, so Direction, Speed and RefreshRate skip calculateSpeed, and
        /// OnDeserialize2 calls it afterwards. If anything throws, bLoaded stays false.
        /// </summary>
        public void OnDeserialize()
        {
            try
            {
                Boolean bReload = false;
                for (int i = ID_Performer; i < PropertyCount; i++)
                {
                    this.OnPropertyChange(i, null, ref bReload);
                }
                bLoaded = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Run data is not kept: setRunData ignores its input and getRunData returns null.
        /// </summary>
        public void setRunData(String dataName, Object data)
        {
        }
        public Object getRunData(String dataName)
        {
            return null;
        }
        /// <summary>
        /// Mode changes are not handled here; AutoStart is applied in OnDeserialize2.
        /// </summary>
        public void OnModeChange(Boolean bRun)
        {
        }

        /// <summary>
        /// Clears bLoaded before disposing the timer, so any tick that starts after this returns at
        /// once.
        /// </summary>
        public void OnClosing()
        {
            bCanMove = false;
            bLoaded = false;
            Stop();
        }

        public void OnRebindData()
        {
        }

        public IEPUIDesigner GroupOwner
        {
            set
            {
                grpOwner = value;
            }
            get
            {
                return grpOwner;
            }
        }

        public int getMethodCount()
        {
            return MethodCount;
        }

        /// <summary>
        /// Binds the shared method definition and its parameter types to this instance, then
        /// refreshes its localized name and description before returning it. Out-of-range indexes
        /// give null. Because objMethods is static, the owner is whichever instance called last.
        /// </summary>
        public clsMethod getMethod(int index)
        {
            if (index >= 0 && index < MethodCount)
            {
                objMethods[index].owner = this;
                for (Int32 i = 0; i < objMethods[index].ParamCount; i++)
                {
                    objMethods[index].getParameterType(i).SetOwner(this);
                }
                objMethods[index].SetDescription(clsAppGlobals.objUIText.GetText(objUIMethod, index), clsAppGlobals.objUIText.GetText(objUIMethodDesc, index));
                return objMethods[index];
            }
            return null;
        }

        /// <summary>
        /// Returns DialogResult.Retry without touching the method or the action.
        /// </summary>
        public DialogResult SetActionParameters(clsMethod Method, clsAction objAct)
        {
            return DialogResult.Retry;
        }

        public void OnSetMethodParameter(clsMethod Method)
        {
        }

        /// <summary>
        /// Runs one action against this instance, chosen by nMethodID, which matches the IDM_
        /// constants. Any exception is passed to clsAppGlobals.NotifyException rather than thrown.
        /// </summary>
        public void DO(clsAction objAction, Object sender, EPSTDEventArgs e)
        {
            try
            {

                switch (objAction.nMethodID)
                {
                    case IDM_SetProp: // ' Performer.SetProp(Prop, Value)
                        {
                            // The first parameter names the property, and its value supplies
                            // PropertyID and AdditionalID; AdditionalID also selects the entry of
                            // the value parameter. The change goes through setProperty, so
                            // OnPropertyChange updates the working fields.
                            clsPropPerformerProp prop = (objAction.methodParams[0] as clsPropPerformerProp);
                            clsPerformerProp prf = (objAction.methodParams[0].getValue() as clsPerformerProp);
                            if (prf != null && prop != null)
                            {
                                this.setProperty(prf.PropertyID, prf.AdditionalID, objAction.methodParams[1].getCoreValue(prf.AdditionalID));
                            }
                            break;
                        }
                    case IDM_Start: // ' Performer.Start
                        {
                            this.Start();
                            break;
                        }
                    case IDM_Stop: // ' Performer.Stop
                        {
                            this.Stop();
                            break;
                        }
                    case IDM_AssignActs: //' Performer.AssignAction
                        {
                            // Both parameters must resolve, and the event ID must be one of this
                            // performer's. The handler builds a task from the action ID, passing
                            // the negation of bIsTask, and the task is set on that event.
                            clsEventID ev = (objAction.methodParams[0].getCoreValue() as clsEventID);
                            if (ev != null)
                            {
                                clsPerformerActions adds = (objAction.methodParams[1].getCoreValue() as clsPerformerActions);
                                if (adds != null)
                                {
                                    IEvent target = getEventByID(ev.EventID);
                                    if (target != null)
                                    {
                                        if (clsAppGlobals.OnLoadEventHandler != null)
                                        {
                                            clsTask task = clsAppGlobals.OnLoadEventHandler(!adds.bIsTask, adds.ActionID);
                                            target.getBaseEvent().setTask(task);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                clsAppGlobals.NotifyException(this, ex);
            }
        }


        /// <summary>
        /// Reports the five events from the static count.
        /// </summary>
        public int getEventCount()
        {
            return eventCount;
        }

        /// <summary>
        /// Index is a position in EPevents, not an event ID; getEventByID takes the IDs 100 to 104.
        /// </summary>
        public IEvent getEventByIndex(int Index)
        {
            if (Index >= 0 && Index < EPevents.Length)
            {
                return EPevents[Index];
            }
            return null;
        }
        /// <summary>
        /// Accepts IDs 100 to 104; any other ID gives null.
        /// </summary>
        public IEvent getEventByID(int eventID)
        {
            int index = EventIDtoIndex(eventID);
            if (index >= 0 && index < EPevents.Length)
            {
                return EPevents[index];
            }
            return null;
        }
        /// <summary>
        /// Names come from the localized text group, with the English defaults from InitUIRes. An
        /// unknown ID gives an empty string here, while getEventDescByID gives null.
        /// </summary>
        public String getEventNameByID(int eventID)
        {
            int index = EventIDtoIndex(eventID);
            if (index >= 0 && index < EventNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEvent, index);
            }
            return "";
        }

        public String getEventDescByID(int eventID)
        {
            int index = EventIDtoIndex(eventID);
            if (index >= 0 && index < EventDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIEventDesc, index);
            }
            return null;
        }

        /// <summary>
        /// The getter reads localized text index 0 of objUIType. The setter replaces only TYPENAME,
        /// which objUIType was built from in the static constructor.
        /// </summary>
        public string StaticTypeName
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, 0);
            }
            set
            {
                TYPENAME = value;
            }
        }

        public string StaticCategory
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0);
            }
        }

        public string StaticParentCategory
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Works like StaticTypeName: the getter reads text index 1, and the setter stores its
        /// value only in sDesc.
        /// </summary>
        public string StaticDescription
        {
            get
            {
                return clsAppGlobals.objUIText.GetText(objUIType, 1);
            }
            set
            {
                sDesc = value;
            }
        }

        public System.Drawing.Image ImageIcon
        {
            get
            {
                if (instImg != null)
                    return instImg;
                return DefImg;
            }
            set
            {
                instImg = value;
            }
        }

        /// <summary>
        /// Reads the Name property, treating null as empty. Setting it also marks the instance
        /// changed, which Changed ignores in run mode.
        /// </summary>
        public string InstanceName
        {
            get
            {
                Object objName = propDescs[ID_Name].objProperty.getCoreValue();
                if (objName == null)
                    return "";
                return objName.ToString();
            }
            set
            {
                propDescs[ID_Name].objProperty.setProperty(value);
                Changed = true;
            }
        }

        public int ID
        {
            get
            {
                return nID;
            }
            set
            {
                nID = value;
            }
        }
        /// <summary>
        /// English defaults for the property names and descriptions, in ID_ order; InitUIRes copies
        /// them into the text groups.
        /// </summary>
        private static void initPropertyNames()
        {
            PROPNames[ID_Name] = "Name";
            PROPDescs[ID_Name] = "The name";

            PROPNames[ID_Performer] = "Performer";
            PROPDescs[ID_Performer] = "The performer to be moved.";

            PROPNames[ID_Direction] = "Direction";
            PROPDescs[ID_Direction] = "The direction to move the performer. It is an angle from the center of the performer, counterclockwise in degrees.";

            PROPNames[ID_Speed] = "Speed";
            PROPDescs[ID_Speed] = "The speed to move the performer, in pixels per second.";

            PROPNames[ID_RefreshRate] = "RefreshRate";
            PROPDescs[ID_RefreshRate] = "It indicates the time interval for the performer to be moved, in milliseconds.";

            PROPNames[ID_AutoStart] = "AutoStart";
            PROPDescs[ID_AutoStart] = "If this property is True, it will start moving the performer when the page is loaded and you do not need to use Start method.";

            PROPNames[ID_HitAct_Left] = "HitLeftAction";
            PROPDescs[ID_HitAct_Left] = "This value indicates how to change the movement when the performer hits left edge of the page/screen.";

            PROPNames[ID_HitAct_Top] = "HitTopAction";
            PROPDescs[ID_HitAct_Top] = "This value indicates how to change the movement when the performer hits top edge of the page/screen.";

            PROPNames[ID_HitAct_Right] = "HitRightAction";
            PROPDescs[ID_HitAct_Right] = "This value indicates how to change the movement when the performer hits right edge of the page/screen.";

            PROPNames[ID_HitAct_Bottom] = "HitBottomAction";
            PROPDescs[ID_HitAct_Bottom] = "This value indicates how to change the movement when the performer hits bottom edge of the page/screen.";

            PROPNames[ID_HitAct_Obj] = "HitPerformerAction";
            PROPDescs[ID_HitAct_Obj] = "This value indicates how to change the movement when the performer hits another performer.";

            PROPNames[ID_Stopped] = "Stopped";
            PROPDescs[ID_Stopped] = "If this property is True, the moving has stopped; if this property is False, the moving is going on.";

            PROPNames[ID_HitObject] = "ObjectHit";
            PROPDescs[ID_HitObject] = "When HitObject event occurs this property indicates the object the performer hits.";
        }



        /// <summary>
        /// Builds a fresh descriptor with its default for each property: Direction 90, Speed 3,
        /// RefreshRate 300 as a long, AutoStart false, Stopped true and the five hit rules null.
        /// Performer and ObjectHit accept controls only. The fields angle, speed and period start
        /// at values that match these defaults.
        /// </summary>
        void initPropertyTypes()
        {
            propDescs[ID_Name] = new clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = (short)PropertyAttribute.alwaysShow;

            clsPropPerformerDesc pd = new clsPropPerformerDesc(ID_Performer, false, null);
            pd.tpPerformer = typeof(System.Windows.Forms.Control);
            propDescs[ID_Performer] = pd;
            propDescs[ID_Direction] = new clsPropertyDesc(ID_Direction, false, (Double)90);
            propDescs[ID_Speed] = new clsPropertyDesc(ID_Speed, false, (Double)3);
            propDescs[ID_RefreshRate] = new clsPropertyDesc(ID_RefreshRate, false, (long)300);
            propDescs[ID_AutoStart] = new clsPropBoolDesc(ID_AutoStart, false, false);
            propDescs[ID_HitAct_Left] = new PropBounceTypeDesc(ID_HitAct_Left, false, null);
            propDescs[ID_HitAct_Top] = new PropBounceTypeDesc(ID_HitAct_Top, false, null);
            propDescs[ID_HitAct_Right] = new PropBounceTypeDesc(ID_HitAct_Right, false, null);
            propDescs[ID_HitAct_Bottom] = new PropBounceTypeDesc(ID_HitAct_Bottom, false, null);
            propDescs[ID_HitAct_Obj] = new PropBounceTypeDesc(ID_HitAct_Obj, false, null);
            // Stopped is read-only for the user; Start and Stop set it through the descriptor's
            // objProperty.
            propDescs[ID_Stopped] = new clsPropBoolDesc(ID_Stopped, false, true);
            propDescs[ID_Stopped].bReadOnly = true;
            propDescs[ID_Stopped].bRuntimeReadOnly = true;

            pd = new clsPropPerformerDesc(ID_HitObject, false, null);
            pd.tpPerformer = typeof(System.Windows.Forms.Control);
            pd.bReadOnly = true;
            propDescs[ID_HitObject] = pd;

            clsProperty.AssignOwner(this);
        }

        /// <summary>
        /// Property count for the host; indexes run from 0 to Count - 1 in ID_ order.
        /// </summary>
        public int Count
        {
            get
            {
                return PropertyCount;
            }
        }

        /// <summary>
        /// Text comes from the localized group; an index out of range gives an empty string.
        /// </summary>
        public String GetPropertyName(int index)
        {
            if (index >= 0 && index < PROPNames.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIProperty, index);
            }
            return "";
        }

        public String GetPropertyDesc(int index)
        {
            if (index >= 0 && index < PROPDescs.Length)
            {
                return clsAppGlobals.objUIText.GetText(objUIPropertyDesc, index);
            }
            return "";
        }

        /// <summary>
        /// Reading ObjectHit first copies the last hit control or page into its descriptor, so
        /// every read through here sees the latest hit, while GetDescObject skips this refresh.
        /// Out-of-range indexes give null.
        /// </summary>
        public clsPropertyDesc this[int index]
        {
            get
            {
                clsPropertyDesc pDesc = null;
                if (index >= 0 && index < propDescs.Length)
                {
                    pDesc = propDescs[index];
                    if (index == ID_HitObject)
                    {
                        pDesc.objProperty.setProperty(hitObj);
                    }
                }
                return pDesc;
            }
        }

        /// <summary>
        /// Returns the descriptor without the ObjectHit refresh that the indexer performs, and null
        /// for any index outside the array.
        /// </summary>
        public clsPropertyDesc GetDescObject(int index)
        {
            if (propDescs != null)
            {
                if (index >= 0 && index < propDescs.Length)
                {
                    return propDescs[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Copies one property's current value from its descriptor into the working fields; rawData
        /// is not read. Movement settings recompute the step only once loaded, and every call marks
        /// the instance changed.
        /// </summary>
        public void OnPropertyChange(int index, Object rawData, ref Boolean bReload)
        {
            if (index >= 0 && index < PropertyCount)
            {
                try
                {
                    Object oValue;
                    oValue = propDescs[index].objProperty.getCoreValue();
                    switch (index)
                    {
                        case ID_Performer: // Performer
                            {
                                clsPerformer perf = (oValue as clsPerformer);
                                if (perf != null)
                                {
                                    ctrl = perf.Owner as System.Windows.Forms.Control;
                                    // A Form moves over the screen and is probed by window handle;
                                    // any other control moves on its form.
                                    isPage = (ctrl is System.Windows.Forms.Form);
                                }
                                else
                                {
                                    // Clearing the performer leaves isPage as it was; nothing
                                    // moves while ctrl is null.
                                    ctrl = null;
                                }
                                break;
                            }
                        case ID_Direction: // Direction
                            {
                                Double dd = CyvoLix.clsProperty.ToDouble(oValue);
                                // The hit type is updated even before loading, so the probes and
                                // bounce angles are ready when the first tick runs.
                                findHitType(dd);
                                angle = dd * Math.PI / 180;
                                if (bLoaded)
                                {
                                    calculateSpeed();
                                }
                                break;
                            }
                        case ID_Speed: // Speed
                            {
                                speed = CyvoLix.clsProperty.ToDouble(oValue);
                                if (bLoaded)
                                {
                                    calculateSpeed();
                                }
                                break;
                            }
                        case ID_RefreshRate: // RefreshRate
                            {
                                // When loaded, calculateSpeed may lengthen the period before the
                                // restart, which then uses the adjusted value. Stop followed by
                                // Start also resets the remainders and the tick baseline.
                                period = CyvoLix.clsProperty.ToLong(oValue);
                                if (bLoaded)
                                {
                                    calculateSpeed();
                                }
                                if (timer != null)
                                {
                                    this.Stop();
                                    this.Start();
                                }
                                break;
                            }
                        case ID_HitAct_Left:
                            {
                                // ToBounceType turns the stored value into the rule that
                                // moveOneStep reads when this edge is hit.
                                bounceTypeLeft = PropBounceType.ToBounceType(oValue);
                                break;
                            }
                        case ID_HitAct_Top:
                            {
                                bounceTypeTop = PropBounceType.ToBounceType(oValue);
                                break;
                            }
                        case ID_HitAct_Right:
                            {
                                bounceTypeRight = PropBounceType.ToBounceType(oValue);
                                break;
                            }
                        case ID_HitAct_Bottom:
                            {
                                bounceTypeBottom = PropBounceType.ToBounceType(oValue);
                                break;
                            }
                        case ID_HitAct_Obj:
                            {
                                bounceTypeObject = PropBounceType.ToBounceType(oValue);
                                break;
                            }
                    }
                    // Every valid index marks the instance changed, and in run mode Changed
                    // ignores this.
                    this.Changed = true;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Flag behind the Changed property.
        /// </summary>
        bool bDirty = false;
        /// <summary>
        /// Indexed by the ID_ constants and filled by initPropertyTypes during construction.
        /// </summary>
        clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
        /// <summary>
        /// Writes are ignored in run mode, so changes made while running never set the flag.
        /// </summary>
        public bool Changed
        {
            get
            {
                return bDirty;
            }
            set
            {
                if (!clsAppGlobals.RunMode)
                {
                    bDirty = value;
                }
            }
        }

        /// <summary>
        /// Stores a value, using key only for multi-valued properties, and applies it to the
        /// working fields only when the store reports success.
        /// </summary>
        public void setProperty(int index, Object key, Object oValue)
        {
            if (index >= 0 && index < propDescs.Length)
            {
                Boolean bSet;
                if (propDescs[index].objProperty.IsMultipleValued())
                {
                    bSet = propDescs[index].objProperty.setProperty(key, oValue);
                }
                else
                {
                    bSet = propDescs[index].objProperty.setProperty(oValue);
                }
                if (bSet)
                {
                    Boolean bReload = false;
                    this.OnPropertyChange(index, oValue, ref bReload);
                }
            }
        }

        /// <summary>
        /// Goes through the indexer, so ObjectHit returns the latest hit. key is used only for
        /// multi-valued properties, and an unknown index gives null.
        /// </summary>
        public Object getProperty(int index, Object key)
        {
            clsPropertyDesc pd = this[index];
            if (pd != null)
            {
                if (pd.objProperty.IsMultipleValued())
                {
                    return pd.objProperty.getCoreValue(key);
                }
                return pd.objProperty.getCoreValue();
            }
            return null;
        }

        #endregion



        #region ISerializable 成员

        /// <summary>
        /// Saving is done by clsPerformerSerializer for this instance.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            clsPerformerSerializer ps = new clsPerformerSerializer(this);
            ps.Save(info, context);
        }

        /// <summary>
        /// Init runs first so that the serializer has descriptors to load into; OnDeserialize fills
        /// the working fields later.
        /// </summary>
        protected Mover(SerializationInfo info, StreamingContext context)
        {
            this.Init();
            clsPerformerSerializer ps = new clsPerformerSerializer(this);
            ps.Load(info, context);
        }

        #endregion

        /// <summary>
        /// Creates the seven text groups under CatID and the type name, each with its own base
        /// number and a default English text per index, taken from the arrays filled earlier. The
        /// index order matches the ID_, IDE_ and IDM_ numbering, so lookups by those indexes return
        /// the right text.
        /// </summary>
        private static void InitUIRes()
        {
            objUIType = new clsUIMessages(2, CatID, TYPENAME, (ushort)0, TYPENAME);
            objUIType.SetDefault(0, TYPENAME);
            objUIType.SetDefault(1, sDesc);

            objUIProperty = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 100, "Properties");
            objUIPropertyDesc = new clsUIMessages((ushort)PropertyCount, CatID, TYPENAME, 300, "Property descriptions");

            for (ushort i = 0; i < PropertyCount; i++)
            {
                objUIProperty.SetDefault(i, PROPNames[i]);
                objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
            }

            objUIEvent = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new clsUIMessages((ushort)eventCount, CatID, TYPENAME, 800, "Event descriptions");

            for (ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }


            objUIMethod = new clsUIMessages(MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new clsUIMessages(MethodCount, CatID, TYPENAME, 1200, "Method descriptions");

            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(i, objMethods[i].MethodDesc);
            }
        }
        /// <summary>
        /// Returns the seven shared groups in a fixed order, type text first and method
        /// descriptions last.
        /// </summary>
        public IUIText[] GetUITexts()
        {
            IUIText[] uiTexts = new IUIText[7];
            uiTexts[0] = objUIType;
            uiTexts[1] = objUIProperty;
            uiTexts[2] = objUIPropertyDesc;
            uiTexts[3] = objUIEvent;
            uiTexts[4] = objUIEventDesc;
            uiTexts[5] = objUIMethod;
            uiTexts[6] = objUIMethodDesc;
            return uiTexts;
        }

        public void OnDeserializeFirst0()
        {
        }

        public void ResetDeserialize()
        {
        }

        /// <summary>
        /// Second stage after loading. It computes the step once the fields are filled, and in run
        /// mode starts moving at once when AutoStart is true.
        /// </summary>
        public void OnDeserialize2()
        {
            calculateSpeed();
            if (clsAppGlobals.RunMode && CyvoLix.clsProperty.ToBool(propDescs[ID_AutoStart].objProperty.getCoreValue()))
            {
                Start();
            }
        }

        public string DistributionFiles()
        {
            return "";
        }
    }
}
