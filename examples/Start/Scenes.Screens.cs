using System;
using System.Linq;
using _TALTANOR.Script.Physic.Chapter2Motion;
using OurProject._TALTANOR.Scripts.Physics.Chapter2;
using OurProject._TALTANOR.Scripts.Physics.Chapter4;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The screens that the physics chapter menu lists, a card each. A card's key
    /// "Assets/Scenes/Physics/&lt;scene&gt;.unity" loads the scene of that name, built here. Each
    /// screen holds a MenuManager for the back key; one without the chapter shell also has a menu
    /// button that goes back as ResetButtonClick does.
    /// </summary>
    public static partial class Scenes
    {
        public const string CurrentElectricityScene = "CurrentElectricity";
        public const string MagnetismScene = "Magnetism";
        public const string GravityChoiceScene = "GravityChoice";
        public const string VectorLabScene = "VectorLab";
        public const string DrawingBoardScene = "DrawingBoard";

        private const string ChapterGroup = "Chapter";

        /// <summary>Scene name, card group and title, and builder of each screen, in the menu's order.</summary>
        public static readonly (string scene, string group, string title, Action build)[] Screens =
        {
            (CurrentElectricityScene, ChapterGroup, "Current Electricity", () => CurrentElectricity()),
            (MagnetismScene, ChapterGroup, "Magnetic Effects of Current and Magnetism", () => MagnetismChapter()),
            (nameof(TigerDeerCatchUp), "Motion", "Tiger and Deer", () => Simulation<TigerDeerCatchUp>()),
            (nameof(CarTruckOvertake), "Motion", "Car Overtakes Truck", () => Simulation<CarTruckOvertake>()),
            (nameof(TrainBusCatchUp), "Motion", "Train Catches Bus", () => Simulation<TrainBusCatchUp>()),
            (nameof(TwoBusesCatchUp), "Motion", "Two Buses", () => Simulation<TwoBusesCatchUp>()),
            (nameof(ThreePhaseMotion), "Motion", "Three-Phase Motion", () => Simulation<ThreePhaseMotion>()),
            (nameof(UpwardProjectile), "Motion", "Vertical Throw", () => Simulation<UpwardProjectile>(null, "Given u", "Given T", "Given H")),
            (nameof(UpwardMoving), "Motion", "Moving Upward", () => Simulation<UpwardMoving>(null, "Find v, h", "Find t, h", "Find u, t", "Find u, v")),
            (nameof(GravityMotionSimulator), "Motion", "Falling Under Gravity",
                () => Simulation<GravityMotionSimulator>(sim => sim.objectTransform.position = new Vector3(0f, 130f, 2f), "Find v", "Find u", "Find t")),
            (nameof(GravityMotionSimulators), "Motion", "Free Fall", () => Simulation<GravityMotionSimulators>(null, "Given h", "Given t", "Given v")),
            (nameof(EducationCarVelocitySquaredOptimized), "Motion", "v² = u² + 2as", () => CarLesson<EducationCarVelocitySquaredOptimized>()),
            (nameof(EducationCarMotionOptimized), "Motion", "v = u + at", () => CarLesson<EducationCarMotionOptimized>()),
            (nameof(EducationCarDistanceOptimized), "Motion", "s = (u + v)t / 2", () => CarLesson<EducationCarDistanceOptimized>()),
            (nameof(EducationCarDistanceTimeOptimized), "Motion", "s = ut + ½at²", () => CarLesson<EducationCarDistanceTimeOptimized>()),
            (GravityChoiceScene, "Motion", "Gravity on Other Worlds", () => GravityChoice()),
            (nameof(PotentialEnergyUpwards), "Lab", "Potential Energy", () => PotentialEnergyLab()),
            (nameof(WorkEnergyPower), "Lab", "Work, Energy and Power", () => WorkLab()),
            (nameof(BoatSimulation), "Lab", "River Crossing", () => RiverCrossing()),
            (nameof(PressureSim), "Lab", "Pressure of a Block", () => PressureLab<PressureSim>()),
            (nameof(PressureSim1), "Lab", "Pressure of a Block (Worked)", () => PressureLab<PressureSim1>()),
            (nameof(LiquidPressure), "Lab", "Liquid Pressure", () => LiquidLab()),
            (nameof(SimpleDragWeight), "Lab", "Drag a Weight", () => DragWeightLab()),
            (nameof(DropdownSample), "Lab", "Dropdown Sample", () => DropdownSampleScreen()),
            (nameof(GraphSystems), "Lab", "2D Vector Calculator", () => VectorCalculator()),
            (VectorLabScene, "Lab", "Vectors", () => VectorLab()),
            (nameof(A_W_div_MS_Calc), "Calculator", "a = W / (m·s)", () => Calculator<A_W_div_MS_Calc>()),
            (nameof(EP_mgh_Calc), "Calculator", "Ep = mgh", () => Calculator<EP_mgh_Calc>()),
            (nameof(F_W_div_SCos_Calc), "Calculator", "F = W / (S·cosθ)", () => Calculator<F_W_div_SCos_Calc>()),
            (nameof(F_W_div_S_Calc), "Calculator", "F = W / S", () => Calculator<F_W_div_S_Calc>()),
            (nameof(M_W_div_AS_Calc), "Calculator", "m = W / (a·s)", () => Calculator<M_W_div_AS_Calc>()),
            (nameof(S_W_div_FCos_Calc), "Calculator", "S = W / (F·cosθ)", () => Calculator<S_W_div_FCos_Calc>()),
            (nameof(S_W_div_F_Calc), "Calculator", "S = W / F", () => Calculator<S_W_div_F_Calc>()),
            (nameof(S_W_div_MA_Calc), "Calculator", "s = W / (m·a)", () => Calculator<S_W_div_MA_Calc>()),
            (nameof(Theta_Acos_Calc), "Calculator", "θ = arccos(W / (F·S))", () => Calculator<Theta_Acos_Calc>()),
            (nameof(W_FSCos_Calc), "Calculator", "W = F·S·cosθ", () => Calculator<W_FSCos_Calc>()),
            (nameof(W_FS_Calc), "Calculator", "W = F·S", () => Calculator<W_FS_Calc>()),
            (nameof(W_MAS_Calc), "Calculator", "W = m·a·s", () => Calculator<W_MAS_Calc>()),
            (nameof(EK_half_m_u2_2gh_Calc), "Calculator", "Ek = ½m(u² − 2gh)", () => Calculator<EK_half_m_u2_2gh_Calc>()),
            (nameof(EK_half_m_v2_Calc), "Calculator", "Ek = ½mv²", () => Calculator<EK_half_m_v2_Calc>()),
            (nameof(EP_half_m_u2_Calc), "Calculator", "Ep = ½mu²", () => Calculator<EP_half_m_u2_Calc>()),
            (nameof(EP_m_u2v2_Calc), "Calculator", "Ep = (m/2)(u² − v²)", () => Calculator<EP_m_u2v2_Calc>()),
            (nameof(EP_mg_ut_halfgt2_Calc), "Calculator", "Ep = mg(ut − ½gt²)", () => Calculator<EP_mg_ut_halfgt2_Calc>()),
            (nameof(VelocityGraphUI2), "Calculator", "Velocity-Time Graph", () => VelocityGraphScreen()),
            (nameof(VectorTriangularCalculators), "Calculator", "Triangle of Vectors", () => VectorTriangleScreen()),
            (nameof(VectorTripleProductCalculators), "Calculator", "Vector Triple Product", () => TripleProductScreen()),
            (DrawingBoardScene, "Drawing", "Drawing Board", () => DrawingBoard())
        };

        public const string SceneKeyFolder = "Assets/Scenes/Physics/";

        /// <summary>Group, title, id and scene key of each card on the physics chapter menu.</summary>
        public static readonly (string number, string name, int id, string scene)[] PhysicsChapters =
            Screens.Select((s, i) => (s.group, s.title, 101 + i, SceneKeyFolder + s.scene + ".unity")).ToArray();

        /// <summary>Builds a listed screen with its way back; says whether the scene is one.</summary>
        private static bool BuildScreen(string sceneName)
        {
            var screen = Screens.FirstOrDefault(s => s.scene == sceneName);
            if (screen.build == null) return false;
            screen.build();
            var back = Root("Back");
            Wire.Set(back.AddComponent<MenuManager>(), "menuScene", PhysicsSubject);
            if (screen.group != ChapterGroup)
            {
                var button = Wire.Add<Button>(back, "MenuButton");
                var reset = back.AddComponent<ResetButtonClick>();
                Wire.Set(reset, "menuButton", button);
                button.onClick.AddListener(reset.goBack);
            }
            Wake(back);
            return true;
        }
    }
}
