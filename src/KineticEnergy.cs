/*
 * Animates a chain-reaction of coloured balls on a grid, redrawn through the form's Paint handler
 * on each timer tick. CreateObjects builds each scene by placing a ball near an edge and pushing
 * it inward into the others with MoveItem, recording which ball ended each push and in what
 * direction. TimerTick then replays those pushes in reverse, newest first, with the direction
 * flipped, so each collision hands motion back along the chain until a ball leaves the grid.
 * m_items, m_toHit, m_toHitInertia and m_moving are the state shared between setup, animation and
 * painting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ScottsUtils;
using ScottsUtils.Settings;
using ScottsUtils.Components;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

namespace Kinetic_Energy
{
    public partial class KineticEnergy : Form
    {
        private List<HitMe> m_items = new List<HitMe>();
        private List<HitMe> m_toHit = new List<HitMe>();
        /// <summary>
        /// Parallel to m_toHit: entry i is the push direction used to bring m_toHit[i] into place.
        /// </summary>
        private List<Point> m_toHitInertia = new List<Point>();
        private DateTime m_lastTick = DateTime.Now;
        private ScreenSaver m_saver;
        private int m_rows;
        private int m_cols;
        private float m_size;

        /// <summary>
        /// Ball currently in motion during playback, or null when the next recorded push should
        /// start.
        /// </summary>
        private HitMe m_moving;

        public KineticEnergy()
        {
            InitializeComponent();

            try
            {
                this.Icon = Properties.Resources.Colored_Cube;
            }
            catch { }

            m_saver = new ScreenSaver(this);
        }

        private bool ListContains(List<HitMe> list, Point loc)
        {
            return (GetFromList(list, loc) != null);
        }

        /// <summary>
        /// Linear search matching on truncated cell coordinates, so a ball mid-move at 3.6 counts
        /// as cell 3; returns the first match or null.
        /// </summary>
        private HitMe GetFromList(List<HitMe> list, Point loc)
        {
            foreach (HitMe item in list)
                if (loc.X == (int) item.Location.X && loc.Y == (int) item.Location.Y)
                    return item;

            return null;
        }

        private void CreateObjects()
        {
            m_items.Clear();
            m_toHit.Clear();
            m_toHitInertia.Clear();

            // Cell size in pixels; the grid uses 8-pixel cells when either client dimension is
            // under 300.
            m_size = 32;

            if (ClientSize.Width < 300 || ClientSize.Height < 300)
                m_size = 8;

            // Rounds up so a partial cell at the edge still counts, e.g. 284x264 at size 8 gives
            // 33 rows and 36 columns, and count = (int)(1188 * 0.125) = 148 balls.
            m_rows = (int) (ClientSize.Height / m_size + 0.99);
            m_cols = (int) (ClientSize.Width / m_size + 0.99);

            int count = (int) ((m_rows * m_cols) * 0.125);

            // Last whole cell index, e.g. 32 and 34 for 284x264; starts and targets stay inside
            // these.
            int maxY = (int) (ClientSize.Height / m_size) - 1;
            int maxX = (int) (ClientSize.Width / m_size) - 1;
            // Caps the attempts so a crowded grid cannot loop forever when placements keep being
            // rejected.
            int dieCount = count * 10000;
            Random rnd = new Random();

            while (count > 0 && dieCount > 0)
            {
                dieCount--;

                Point start = new Point();
                Point inertia = new Point();
                Point target = new Point();

                // Picks an edge to enter from: 0 top, 1 bottom, 2 left, 3 right, with the target
                // on the same column or row and inertia pointing toward it.
                switch (rnd.Next(0, 4))
                {
                    case 0:
                        start = new Point(rnd.Next(2, maxX - 1), 1);
                        target = new Point(start.X, rnd.Next(2, maxY - 1));
                        inertia = new Point(0, 1);
                        break;

                    case 1:
                        start = new Point(rnd.Next(2, maxX - 1), maxY - 1);
                        target = new Point(start.X, rnd.Next(2, maxY - 1));
                        inertia = new Point(0, -1);
                        break;

                    case 2:
                        start = new Point(1, rnd.Next(2, maxY - 1));
                        target = new Point(rnd.Next(2, maxX - 1), start.Y);
                        inertia = new Point(1, 0);
                        break;

                    case 3:
                        start = new Point(maxX - 1, rnd.Next(2, maxY - 1));
                        target = new Point(rnd.Next(2, maxX - 1), start.Y);
                        inertia = new Point(-1, 0);
                        break;
                }

                if (ListContains(m_items, start) || ListContains(m_items, target) || target == start)
                    continue;

                // Simulates the push on copies first so a rejected placement leaves the real balls
                // where they were.
                List<HitMe> temp = new List<HitMe>(m_items.Count);
                HitMe item = new HitMe();
                item.Location = new PointF(start.X, start.Y);
                item.Inertia = new PointF(0, 0);

                m_items.Add(item);

                foreach (HitMe it in m_items)
                    temp.Add(it.Dupe());

                int hits = 0;
                int moves = 0;

                MoveItem(temp, target, inertia, out hits, out moves);

                // The first ball is always kept; later ones only if the push hit something and the
                // last ball moved more than two cells after its final hit.
                if (m_items.Count == 1 || (hits > 0 && moves > 2))
                {
                    // Repeats the accepted push on the real list; the returned ball is the one
                    // that reached the target and is where playback will restart the chain.
                    item = MoveItem(m_items, target, inertia, out hits, out moves);

                    m_toHitInertia.Add(inertia);
                    m_toHit.Add(item);

                    count--;
                }
                else
                    m_items.RemoveAt(m_items.Count - 1);
            }

            // First argument maps the column across 0–360, second falls from 1 at the top row to
            // 0.5 at the bottom.
            foreach (HitMe item in m_items)
                item.Color = (Color) (ColorD) new ColorHSL((double) item.Location.X / m_cols * 360, 1 - ((double)item.Location.Y / m_rows)*0.5, 1);
        }

        /// <summary>
        /// Moves the last item of the list along inertia until an item reaches target,
        /// passing the movement on to each item it runs into.
        /// </summary>
        private HitMe MoveItem(List<HitMe> list, Point target, Point inertia, out int hitCount, out int moveCount)
        {
            hitCount = 0;
            moveCount = 0;

            // The ball just appended at the start cell is the one pushed.
            HitMe item = list[list.Count - 1];

            while ((int) item.Location.X != target.X || (int) item.Location.Y != target.Y)
            {
                Point hitLocation = new Point((int) item.Location.X + inertia.X, (int) item.Location.Y + inertia.Y);
                HitMe fromList = GetFromList(list, hitLocation);

                if (fromList == null)
                {
                    item.Location = new PointF(hitLocation.X, hitLocation.Y);
                    moveCount++;
                }
                else
                {
                    // moveCount counts only the steps of whichever ball is moving after the latest
                    // hit.
                    moveCount = 0;
                    hitCount++;
                    item = fromList;
                }
            }

            return item;
        }

        private Brush CreateItemBrush(RectangleF rect, Color color)
        {
            // Grows the brush area by a pixel so the gradient ends outside the ellipse edges.
            rect.Inflate(1, 1);

            LinearGradientBrush brush = new LinearGradientBrush(rect, Color.Black, Color.White, LinearGradientMode.Vertical);

            ColorBlend colors = new ColorBlend();
            colors.Positions = new float[] { 0f, 0.5f, 0.75f, 1f };
            // White at the top, the ball colour across the middle band from 0.5 to 0.75, dark grey
            // at the bottom.
            colors.Colors = new Color[] { Color.FromArgb(255, 255, 255), color, color, Color.FromArgb(64, 64, 64) };
            brush.InterpolationColors = colors;

            return brush;
        }

        private void KineticEnergy_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.Clear(Color.Black);

            foreach (HitMe item in m_items)
            {
                // Drawn one pixel smaller than its cell, which leaves a gap between neighbours.
                RectangleF rect = new RectangleF(item.Location.X * m_size, item.Location.Y * m_size, m_size - 1, m_size - 1);
                using (Brush b = CreateItemBrush(rect, item.Color))
                {
                    g.FillEllipse(b, rect);
                }
            }
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            int called = 5;

            // Consumes elapsed time in 10 ms steps but runs at most five simulation steps per
            // tick; the remaining backlog is skipped rather than replayed.
            while (m_lastTick < DateTime.Now)
            {
                if (called > 0)
                {
                    called--;
                    TimerTick();
                }

                m_lastTick = m_lastTick.AddMilliseconds(10);
            }
        }

        private void TimerTick()
        {
            // Step size in cells per simulation step, so a higher speed setting gives smaller,
            // slower steps.
            float mult = 1f / Settings.SettingSpeed;

            if (m_moving == null)
            {
                // Once every recorded push has been replayed, the whole form is repainted and a
                // new scene built.
                if (m_items.Count == 0 || m_toHit.Count == 0)
                {
                    Invalidate();
                    CreateObjects();
                }

                if (m_items.Count == 0 || m_toHit.Count == 0)
                    return;

                m_moving = m_toHit[m_toHit.Count - 1];
                m_toHit.RemoveAt(m_toHit.Count - 1);

                Point p = m_toHitInertia[m_toHitInertia.Count - 1];
                m_toHitInertia.RemoveAt(m_toHitInertia.Count - 1);

                // Reverses the recorded push so the ball travels back out the way it came.
                m_moving.Inertia = new PointF(p.X * -mult, p.Y * -mult);
            }

            bool found = true;

            while (found)
            {
                found = false;

                // Projects the mover one step ahead; boxes are shrunk by mult so balls sitting in
                // adjacent cells do not register as touching.
                RectangleF rect = new RectangleF((m_moving.Location.X + m_moving.Inertia.X) * m_size,
                                                 (m_moving.Location.Y + m_moving.Inertia.Y) * m_size,
                                                 m_size - mult, m_size - mult);

                foreach (HitMe item in m_items)
                {
                    if (item == m_moving)
                        continue;

                    RectangleF rect2 = new RectangleF(item.Location.X * m_size, item.Location.Y * m_size, m_size - mult, m_size - mult);
                    if (rect.IntersectsWith(rect2))
                    {
                        found = true;

                        // Hands all motion to the ball that was hit and stops the mover, then
                        // rechecks from the new mover since it may already touch another ball.
                        item.Inertia.X = m_moving.Inertia.X;
                        item.Inertia.Y = m_moving.Inertia.Y;

                        m_moving.Inertia.X = 0;
                        m_moving.Inertia.Y = 0;

                        m_moving = item;

                        break;
                    }
                }
            }

            // Invalidates the old and new positions with a one-pixel margin so the previous
            // frame's ball is erased.
            Invalidate(new Rectangle((int)(m_moving.Location.X * m_size) - 1, (int)(m_moving.Location.Y * m_size) - 1, (int)m_size + 3, (int)m_size + 3));

            m_moving.Location.X += m_moving.Inertia.X;
            m_moving.Location.Y += m_moving.Inertia.Y;

            Invalidate(new Rectangle((int)(m_moving.Location.X * m_size) - 1, (int)(m_moving.Location.Y * m_size) - 1, (int)m_size + 3, (int)m_size + 3));

            // A ball past the grid edge is dropped, and the next tick starts the next recorded
            // push.
            if (m_moving.Location.X <= -1 || m_moving.Location.Y <= -1 || m_moving.Location.X > m_cols || m_moving.Location.Y > m_rows)
            {
                m_items.Remove(m_moving);
                m_moving = null;
            }
        }
    }
}
