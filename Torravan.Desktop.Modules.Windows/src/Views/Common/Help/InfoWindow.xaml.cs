/*
 * Plays a 3D flocking animation of bird models. On load it builds one model per boid, places the
 * boids along the outline of a fixed word, and starts a background loop. Every eight seconds that
 * loop switches between Go, which releases every bird to flock, and SetText, which gives each bird
 * a target point on the outline of the next name. Both run on the UI thread through
 * Dispatcher.Invoke. On every rendered frame, Update moves the camera, the background gradient and
 * a fading flash, and steers each bird that is not perched toward its target or with the flock.
 * Closing unhooks rendering and aborts the loop.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Diagnostics;
using System.Threading;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Help
{
    public partial class InfoWindow : Window
    {
        /// <summary>
        /// State for one bird: the simulation vectors, plus the scene pieces that Update, StartFly
        /// and StopFly change.
        /// </summary>
        public class Boid
        {
            //___________________________________________________________

            public Vector3D position;
            public Vector3D velocity;
            public Vector3D targetPosition;
            public Vector3D targetVelocity;
            /// <summary>
            /// Update skips a perched boid entirely. For the others, useTarget chooses between
            /// homing on targetPosition and flocking.
            /// </summary>
            public bool isPerched;
            public bool useTarget;
            public double perchedTimer;

            //___________________________________________________________

            public Model3D geometry;
            public Model3DGroup rightWing;
            public Model3DGroup leftWing;
            /// <summary>
            /// Update writes these offsets in place each frame, so the same transform object stays
            /// in the model's transform group.
            /// </summary>
            public TranslateTransform3D translateTransform;
            public RotateTransform3D rotateTransform;
            public System.Windows.Media.Animation.Storyboard rightWingAnimation;
            public System.Windows.Media.Animation.Storyboard leftWingAnimation;
        }

        // Thread

        private Thread threadScenario;

        // Parameters

        private int boidCount = 250;
        private bool wingAnimation = true;
        /// <summary>
        /// Axis-aligned box for flying birds. On each axis where a bird is outside it,
        /// velocityAdjustement is added toward the inside on every frame.
        /// </summary>
        private Vector3D boundingMin = new Vector3D(-10, -11, -6);
        private Vector3D boundingMax = new Vector3D( 10,  11,  3);
        private double velocityMax = 5;
        private double velocityAdjustement = 5;
        private double separationLimit = 0.8;
        private double separationFactor = 1;
        private double alignmentFactor = 0.3;
        private double cohesionFactor = 0.1;
        private double windScale = 0.1;

        // Others fonctions

        private Random randomNumber = new Random(DateTime.Now.Second);
        /// <summary>
        /// The model's forward axis. Each bird is rotated from this axis to the direction of its
        /// velocity.
        /// </summary>
        private Vector3D axeX = new Vector3D(1, 0, 0);
        private Vector3D wind = new Vector3D(0, 0, 0);
        private double shapeScale = 0.4;
        private string[] names = new string[]
        {
            "Alice DUPRE",
            "Bernard FONTAINE",
            "Celine MARCHAND",
            "Damien ROUSSEL",
            "Elodie VASSEUR",
            "Fabien MOREAU",
            "Gaelle PERRIN",
            "Hugo LAMBERT",
            "Ines CARON",
            "Julien FAURE",
            "Karine BLANCHARD",
            "Lucas GIRAUD",
            "Manon BARBIER",
            "Olivier RENAUD",
            "Pauline COLIN",
            "Quentin MERCIER",
            "Rachel DUVAL",
            "Simon BRUNET",
            "Thomas GARNIER",
            "Ursula HOFFMANN",
            "Victor LEMAIRE",
        };

        // Boids

        private Boid[] boids = new Boid[0];

        // Camera

        private Stopwatch chrono = new Stopwatch();
        /// <summary>
        /// Centre of the camera orbit. Update adds an offset of at most cameraOrbitScale per axis
        /// and always aims the camera at the origin.
        /// </summary>
        private Point3D cameraPosition = new Point3D(-15, 0, 10);
        private double cameraOrbitScale = 1;
        private double cameraTimeScale = 0.5;
        private double cloudTimeScale = 0.1;
        private double squaredSeparationLimit;
        private double absoluteTime;
        /// <summary>
        /// Set to 1 by Go and lowered to 0 in Update, which drives the overlay on rectangleFlash.
        /// </summary>
        private double flash;

        public InfoWindow()
        {
            InitializeComponent();

            // Rendering is a static event that fires once per frame on the UI thread. The handler
            // is removed on Closed so a closed window stops updating and is not held by the event.
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            Closed += (s, e) =>
            {
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
                StopScenario();
            };
        }

        //___________________________________________________________

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // Time since the last frame, read just before chrono restarts. On the first frame the
            // stopwatch has never run, so this is 0 and gets clamped to 0.01.
            double elapsed = chrono.ElapsedMilliseconds / 1000.0;

            chrono.Reset();
            chrono.Start();

            // Clamped to the range 0.01 to 0.1 s. A 0.5 s stall moves birds as if only 0.1 s had
            // passed, which keeps them from jumping far.
            if (elapsed > 0.1) elapsed = 0.1;
            else if (elapsed < 0.01) elapsed = 0.01;

            Update(elapsed);
        }

        //___________________________________________________________

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Media.Animation.Storyboard storyboardRight = this.TryFindResource("StoryboardFlyRightWing") as System.Windows.Media.Animation.Storyboard;
            System.Windows.Media.Animation.Storyboard storyboardLeft = this.TryFindResource("StoryboardFlyLeftWing") as System.Windows.Media.Animation.Storyboard;
            PathGeometry text = BuildTextPath("Selrebex");
            Rect bounds = text.Bounds;
            Point beeTarget = new Point(bounds.X + text.Bounds.Width / 2, text.Bounds.Y + text.Bounds.Height / 2);
            // The outline is scaled so its width becomes 20 scene units. For example, text 100
            // units wide gives a scale of 0.2.
            double scaleBee = 20 / text.Bounds.Width;
            double bzqMove = 1;
            // Steps of 1/boidCount make beeProgress go 0, 1/250, ..., 249/250 of the outline
            // length, which spaces the birds evenly along it.
            double lingerProbability = 1.0 / boidCount;
            double beeProgress = 0;
            Vector3D axeX = new Vector3D(1, 0, 0);

            // Update compares squared distances, so the limit is squared once here: 0.8 gives
            // 0.64.
            squaredSeparationLimit = separationLimit * separationLimit;

            boids = new Boid[boidCount];

            for (int i = 0; i < boidCount; i++)
            {
                Boid boid = boids[i] = new Boid();

                Point position, tangent;

                text.GetPointAtFractionLength(beeProgress, out position, out tangent);

                // Text X maps to scene Y and text Y to scene Z, each taken as a negated offset
                // from the text centre and scaled. Scene X is 0, so the word lies in the X=0
                // plane.
                boid.position = new Vector3D(0, (beeTarget.X - position.X) * scaleBee, (beeTarget.Y - position.Y) * scaleBee);
                // The velocity runs against the outline tangent, with a small random X part. Here
                // it is only used for the bird's first orientation.
                boid.velocity = new Vector3D(0.2 * randomNumber.NextDouble(), 
                                             -tangent.X * bzqMove, 
                                             -tangent.Y * bzqMove);

                boid.isPerched = true;
                boid.useTarget = false;

                beeProgress += lingerProbability;

                string boidName = string.Format("Boid{0}", i);

                Model3DGroup bird = new Model3DGroup();
                // Each boid gets its own clone of the shared model so its wings can move on their
                // own. The code expects the right wing group at Children[0] and the left at
                // Children[1], each with a GeometryModel3D as its first child.
                Model3DGroup modelGroup = TryFindResource("BirdModel3D") as Model3DGroup;

                modelGroup = modelGroup.Clone();

                Model3DGroup modelRightWing = modelGroup.Children[0] as Model3DGroup;

                boid.rightWing = modelRightWing;

                GeometryModel3D modelGeoRight = modelRightWing.Children[0] as GeometryModel3D;
                string nameRightWing = "BirdWingRight" + boidName;

                modelGeoRight.SetValue(FrameworkElement.NameProperty, nameRightWing);
                // Registered in the window's namescope so the cloned storyboard can find its
                // target by name. The boid index in the name keeps each name unique.
                RegisterName(nameRightWing, modelGeoRight);
                               
                // Each boid gets its own storyboard clone so it can be retargeted and started at
                // its own time offset.
                System.Windows.Media.Animation.Storyboard myStoryboardRight = storyboardRight.Clone();

                System.Windows.Media.Animation.Storyboard.SetTargetName(myStoryboardRight.Children[0] as System.Windows.Media.Animation.Rotation3DAnimationUsingKeyFrames, 
                                                                         nameRightWing);
                boid.rightWingAnimation = myStoryboardRight;

                Model3DGroup modelLeftWing = modelGroup.Children[1] as Model3DGroup;

                boid.leftWing = modelLeftWing;

                GeometryModel3D modelGeoLeft = modelLeftWing.Children[0] as GeometryModel3D;
                string nameLeftWing = "BirdWingLeft" + boidName;

                modelGeoRight.SetValue(FrameworkElement.NameProperty, nameLeftWing);
                RegisterName(nameLeftWing, modelGeoLeft);

                System.Windows.Media.Animation.Storyboard myStoryboardLeft = storyboardLeft.Clone();

                System.Windows.Media.Animation.Storyboard.SetTargetName(myStoryboardLeft.Children[0] as System.Windows.Media.Animation.Rotation3DAnimationUsingKeyFrames,
                                                                         nameLeftWing);
                boid.leftWingAnimation = myStoryboardLeft;

                bird.Children.Add(modelGroup);
                boid.geometry = bird;

                Transform3DGroup transforms = new Transform3DGroup();
                Vector3D n = boid.velocity;

                n.Normalize();
                
                transforms.Children.Add(new ScaleTransform3D(shapeScale, shapeScale, shapeScale));
                // The axis is the cross product of +X and the heading, and AngleBetween gives the
                // angle in degrees, so the model's +X turns onto the velocity direction.
                boid.rotateTransform = new RotateTransform3D(new AxisAngleRotation3D(Vector3D.CrossProduct(axeX, n),
                                                                                     Vector3D.AngleBetween(axeX, n)));
                transforms.Children.Add(boid.rotateTransform);
                boid.translateTransform = new TranslateTransform3D(boid.position);
                transforms.Children.Add(boid.translateTransform);
                boid.geometry.Transform = transforms;                
                flockOfBirds.Children.Add(boid.geometry);

                // Every bird starts with its wings collapsed and still, to match isPerched.
                StopFly(boid);
            }

            // Start Scenario

            StartScenario();
        }


        public void StartScenario()
        {
            // Shuffles a copy, so names itself keeps its order, then loops forever at 16 seconds
            // per name. The wind vector is written on this thread and read by Update on the UI
            // thread.
            threadScenario = new Thread(() =>
            {
                string[] shuffledNames = names.Clone() as string[];

                Shuffle(shuffledNames);

                while (true)
                {
                    for(int i = 0; i < shuffledNames.Length; i++)
                    {
                        // Random Y and Z in the range -0.05 to 0.05 with windScale 0.1. The value
                        // holds for one whole cycle.
                        wind = new Vector3D(0,
                                                windScale * (randomNumber.NextDouble() - 0.5), 
                                                windScale * (randomNumber.NextDouble() - 0.5));
                        // Invoke waits until Go has finished on the UI thread, which owns the
                        // boids' transforms and storyboards.
                        Dispatcher.Invoke(new Action(Go));
                        Thread.Sleep(8000);

                        Dispatcher.Invoke(new Action<string>(SetText), shuffledNames[i]);
                        Thread.Sleep(8000);
                    }
                }
            });

            // A background thread does not keep the process running once the foreground threads
            // end.
            threadScenario.IsBackground = true;
            threadScenario.Start();
        }

        public void StopScenario()
        {
            if (threadScenario != null)
            {
                threadScenario.Abort();
            }            
        }
        
        /// <summary>
        /// Fisher–Yates shuffle. Next(count--) picks i below the old count, then swaps it into the
        /// last unshuffled slot. For length 3: an index 0–2 goes to slot 2, then an index 0–1 goes
        /// to slot 1.
        /// </summary>
        public void Shuffle<T>(T[] array)
        {                        
            int count = array.Length;
            
            while (count > 1)
            {
                int i = randomNumber.Next(count--);

                T temp = array[count];
                array[count] = array[i];
                array[i] = temp;
            }
        }

        /// <summary>
        /// Sets every bird to flock freely, not perched and without a target, and starts its wings.
        /// Setting flash to 1 starts the overlay fade in Update.
        /// </summary>
        public void Go()
        {
            flash = 1;

            for (int i = 0; i < boidCount; i++)
            {
                Boid boid = boids[i];

                boid.isPerched = false;
                boid.useTarget = false;

                StartFly(boid);
            }
        }


        /// <summary>
        /// Lays out the same way as Window_Loaded, but writes targets instead of positions. The
        /// birds keep flying until Update finds them close enough to perch.
        /// </summary>
        public void SetText(string text)
        {            
            PathGeometry path = BuildTextPath(text);
            Rect bounds = path.Bounds;
            Point beeTarget = new Point(bounds.X + path.Bounds.Width / 2, path.Bounds.Y + path.Bounds.Height / 2);
            // Tying the scale to the text width makes every name 20 units wide, however many
            // letters it has.
            double scaleBee = 20 / path.Bounds.Width;
            double bzqMove = 1;
            double lingerProbability = 1.0 / boidCount;
            double beeProgress = 0;            

            for (int i = 0; i < boidCount; i++)
            {
                Boid boid = boids[i];
                Point position, tangent;

                path.GetPointAtFractionLength(beeProgress, out position, out tangent);
                
                boid.targetPosition = new Vector3D(0, (beeTarget.X - position.X) * scaleBee, (beeTarget.Y - position.Y) * scaleBee);
                boid.targetVelocity = new Vector3D(0.2 * randomNumber.NextDouble(), 
                                                                  -tangent.X * bzqMove, 
                                                                  -tangent.Y * bzqMove);
                boid.useTarget = true;
                boid.isPerched = false;

                beeProgress += lingerProbability;
            }
        }

        /// <summary>
        /// Start animation of wings for a Bird
        /// </summary>
        /// <param name="boid"></param>
        private void StartFly(Boid boid)
        {
            ScaleTransform3D transform = null;

            if (boid == null)
            {
                return;
            }

            if (boid.rightWing != null)
            {
                transform = boid.rightWing.Transform as ScaleTransform3D;
                if (transform != null)
                {
                    // Scaling X and Z to 1 unfolds a wing, and StopFly's 0 flattens it. This only
                    // happens when the wing group's transform is a ScaleTransform3D.
                    transform.ScaleX = transform.ScaleZ = 1;
                }                
            }

            if (boid.leftWing != null)
            {
                transform = boid.leftWing.Transform as ScaleTransform3D;
                if (transform != null)
                {
                    transform.ScaleX = transform.ScaleZ = 1;
                }                
            }

            if (wingAnimation)
            {
                if (boid.rightWingAnimation != null)
                {
                    // Started as controllable, which lets the later Seek and StopFly's Stop act on
                    // this storyboard for this window.
                    boid.rightWingAnimation.Begin(this, true);
                }

                if (boid.leftWingAnimation != null)
                {
                    boid.leftWingAnimation.Begin(this, true);
                }

                // One random offset of up to 500 ms is shared by both wings. The pair beats
                // together but out of phase with other birds.
                var offset = TimeSpan.FromMilliseconds(randomNumber.NextDouble() * 500);

                if (boid.rightWingAnimation != null)
                {
                    boid.rightWingAnimation.Seek(this, offset, System.Windows.Media.Animation.TimeSeekOrigin.BeginTime);
                }
                if (boid.leftWingAnimation != null)
                {
                    boid.leftWingAnimation.Seek(this, offset, System.Windows.Media.Animation.TimeSeekOrigin.BeginTime);
                }
            }
        }

        /// <summary>
        /// Stop the animation of wings
        /// </summary>
        /// <param name="boid"></param>
        private void StopFly(Boid boid)
        {
            ScaleTransform3D transform = null;

            if (boid == null)
            {
                return;
            }

            if (boid.rightWing != null)
            {
                transform = boid.rightWing.Transform as ScaleTransform3D;
                if (transform != null)
                {
                    transform.ScaleX = transform.ScaleZ = 0;
                }
            }

            if (boid.leftWing != null)
            {
                transform = boid.leftWing.Transform as ScaleTransform3D;
                if (transform != null)
                {
                    transform.ScaleX = transform.ScaleZ = 0;
                }
            }

            if (wingAnimation)
            {
                if (boid.rightWingAnimation != null)
                {
                    boid.rightWingAnimation.Stop(this);
                }

                if (boid.leftWingAnimation != null)
                {
                    boid.leftWingAnimation.Stop(this);
                }
            }        
        }

        //___________________________________________________________

        private static PathGeometry BuildTextPath(string text)
        {
            // Bold Verdana at size 10, laid out from the origin and flattened into line segments.
            // GetPointAtFractionLength then walks this outline.
            FormattedText ft = new FormattedText(text,
              System.Globalization.CultureInfo.GetCultureInfo("en-us"),
              FlowDirection.LeftToRight,
              new Typeface("Verdana"), 10, Brushes.Black);

            ft.SetFontWeight(FontWeights.Bold);

            Geometry charGeo = ft.BuildGeometry(new Point(0, 0));
            PathGeometry pathGeo = charGeo.GetFlattenedPathGeometry();

            return pathGeo;
        }

        //___________________________________________________________

        private void Update(double elapsed)
        {
            absoluteTime += elapsed;

            if (flash > 0)
            {
                // Starting from 1, flash reaches 0 after about a third of a second.
                flash -= 3 * elapsed;

                if (flash < 0) flash = 0;

                // At flash 1 the overlay is opaque black. At 0.5 it is half-transparent grey, and
                // at 0 it is fully transparent.
                byte color = (byte) (255 * (1 - flash));

                rectangleFlash.Fill = new SolidColorBrush(Color.FromArgb((byte) (255 * flash), color, color, color));
            }

            Vector3D d = new Vector3D();

            // The camera offset is Y = sin t·cos 0.2t and Z = cos t, so it stays within ±1 per
            // axis around cameraPosition.
            double t = cameraTimeScale * absoluteTime;

            d.Y = Math.Sin(t) * Math.Cos(0.2 * t);
            d.Z = Math.Cos(t);

            perspectiveCamera.Position = cameraPosition + cameraOrbitScale * d;
            perspectiveCamera.LookDirection = new Vector3D(-perspectiveCamera.Position.X,
                                                           -perspectiveCamera.Position.Y,
                                                           -perspectiveCamera.Position.Z);

            double t2 = cloudTimeScale * absoluteTime;
            double X = Math.Cos(t2);
            double Y = Math.Sin(t2) * Math.Cos(0.2 * t2);

            // Squaring the cosine and sine keeps the gradient origin inside the unit square,
            // moving slowly with cloudTimeScale.
            cloud.GradientOrigin = new Point(X * X, Y * Y);

            foreach (Boid boid in boids)
            {
                if (boid.isPerched == false)
                {
                    if (boid.useTarget)
                    {
                        Vector3D d2 = boid.targetPosition - boid.position;
                        double lengthSquared = d2.LengthSquared;

                        // Within 0.2 units (0.04 is 0.2 squared), the bird snaps onto its target,
                        // takes the target velocity, perches and folds its wings.
                        if (lengthSquared < 0.04)
                        {
                            boid.position = boid.targetPosition;
                            boid.velocity = boid.targetVelocity;
                            boid.useTarget = false;
                            boid.isPerched = true;

                            StopFly(boid);
                        }
                        else
                        {
                            // The pull grows with the offset, with gain 4 when within 1 unit and 8
                            // beyond. The speed cap below still limits the result.
                            if (lengthSquared < 1)
                            {
                                boid.velocity += d2 * 4;
                            }
                            else
                            {
                                boid.velocity += d2 * 8;
                            }
                        }
                    }
                    else
                    {
                        Vector3D position = new Vector3D();
                        Vector3D velocity = new Vector3D();
                        Vector3D separation = new Vector3D();

                        int neighborCount = 0;

                        // Every other boid counts as a neighbour, so 250 boids make 62,250 pair
                        // checks per frame.
                        for (int j = 0, m = boidCount; j < m; ++j)
                        {
                            Boid neighbor = boids[j];

                            if (neighbor != boid)
                            {
                                position += neighbor.position;
                                velocity += neighbor.velocity;

                                Vector3D d2 = boid.position - neighbor.position;
                                double dSquared = Vector3D.DotProduct(d2, d2);

                                // Adds the offset away from any neighbour closer than
                                // separationLimit, scaled by separationFactor.
                                if (dSquared < squaredSeparationLimit)
                                {
                                    separation += d2 * separationFactor;
                                }

                                neighborCount++;
                            }
                        }                        

                        // Adds wind, 0.1 of the pull toward the others' mean position, the
                        // separation push, and 0.3 of the gap to the others' mean velocity.
                        boid.velocity += wind
            			    + ((position / neighborCount) - boid.position) * cohesionFactor
            			    + separation
            			    + ((velocity / neighborCount) - boid.velocity) * alignmentFactor;
                    }

                    // Speed is capped after steering. For example, a speed of 10 is scaled by 0.5
                    // down to 5.
                    double length = Math.Sqrt(Vector3D.DotProduct(boid.velocity, boid.velocity));

                    if (length > velocityMax)
                    {
                        boid.velocity *= velocityMax / length;
                    }

                    // The boundary push comes after the cap, so a bird outside the box can go past
                    // velocityMax for a while. Each axis out of bounds adds 5 back toward the box.
                    Vector3D d3 = new Vector3D();

                    if (boid.position.X > boundingMax.X) d3.X -= velocityAdjustement;
                    if (boid.position.Y > boundingMax.Y) d3.Y -= velocityAdjustement;
                    if (boid.position.Z > boundingMax.Z) d3.Z -= velocityAdjustement;

                    if (boid.position.X < boundingMin.X) d3.X += velocityAdjustement;
                    if (boid.position.Y < boundingMin.Y) d3.Y += velocityAdjustement;
                    if (boid.position.Z < boundingMin.Z) d3.Z += velocityAdjustement;
                    
                    boid.velocity += d3;

                    // A simple Euler step using the clamped frame time.
                    boid.position += boid.velocity * elapsed;

                    Vector3D n = boid.velocity;

                    n.Normalize();
                    
                    // The translation is updated in place, while the rotation gets a new
                    // AxisAngleRotation3D that turns +X onto the current heading.
                    boid.translateTransform.OffsetX = boid.position.X;
                    boid.translateTransform.OffsetY = boid.position.Y;
                    boid.translateTransform.OffsetZ = boid.position.Z;
                    boid.rotateTransform.Rotation = new AxisAngleRotation3D(Vector3D.CrossProduct(axeX, n),
                                                                            Vector3D.AngleBetween(axeX, n));
                }
            }
        }
    }
}
