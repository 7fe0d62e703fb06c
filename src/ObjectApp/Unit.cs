/*
 * Console front end that keeps people records in a prevalence engine. ObjectApp builds the engine
 * over a key generator and a people manager stored in a "data" folder, and publishes both systems
 * into static fields. It then loops over a numeric menu and dispatches to the X* handlers until 9
 * or end of input. The handlers read raw console lines, and their parse failures surface as
 * FormatException, which the loop catches. ObjectApp must set GenKeys and PManager before any
 * handler runs.
 */
using System;
using System.IO;
using Borland.Delphi;
using Borland.Delphi.System;
using untGenerateKeys;


namespace ObjectApp
{
    public class Unit
    {
        public static untGenerateKeys.GenerateKeys GenKeys;
        public static PeopleManager PManager;

        /// <summary>
        /// Forces the class constructors of both units this code depends on to run first, so the
        /// system unit's state exists before use.
        /// </summary>
        static Unit()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(untGenerateKeys.Unit).TypeHandle);
        }

        /// <summary>
        /// Prints each entry with its zero-based position.
        /// </summary>
        public static void ShowPeoples()
        {
            System.Console.WriteLine("");
            People People;
            System.Collections.ArrayList List = PManager.AllPeoples();
            for (int i = 0; i <= List.Count - 1; i++)
            {
                People = (People)List[i];
                // The printed position is the index that XEditPeople and XRemovePeople ask for.
                System.Console.WriteLine("[{0}] {1}", i, People.ToString());
            }
            System.Console.WriteLine("");
        }

        public static void XAddPeople()
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("Type people name:");
            string Name = System.Console.ReadLine();
            System.Console.WriteLine("Type people email:");
            string EMail = System.Console.ReadLine();
            System.Console.WriteLine("Type birthdate people:");
            // Parsing follows the current culture; bad text throws FormatException here, before a
            // key is drawn or anything is added.
            System.DateTime BirthDate = System.Convert.ToDateTime(System.Console.ReadLine());
            // A fresh key is drawn from the generator for the People type and stored as text.
            string Key = System.Convert.ToString(GenKeys.NewKey(typeof(People)));
            PManager.AddPeople(Key, Name, EMail, BirthDate);
            System.Console.WriteLine("");
        }

        public static void XEditPeople()
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("Type people index:");
            int Key = System.Convert.ToInt32(System.Console.ReadLine());
            People People = PManager[Key];
            IPeople IP = PManager.getIPeople(Key);
            // Only the interface lookup is null-checked; the indexer result from the line before
            // is used unchecked.
            if (IP == null)
            {
                System.Console.WriteLine("Invalid index, exiting.");
                return;
            }
            System.Console.WriteLine(People.ToString());
            System.Console.WriteLine("");
            System.Console.WriteLine("Type your choice:");
            System.Console.WriteLine("Change (1)Name (2)Email (3)BirthDate");
            // Key is reused here for the field choice, so the index read earlier is no longer
            // available.
            Key = System.Convert.ToInt32(System.Console.ReadLine());
            System.Console.WriteLine("");
            System.Console.WriteLine("Type new value:");
            string Tmp = System.Console.ReadLine();
            switch (Key)
            {
                case 1:
                    IP.Name = Tmp;
                    break;
                case 2:
                    IP.EMail = Tmp;
                    break;
                case 3:
                    // A bad date throws FormatException before the property is set, so the record
                    // stays unchanged.
                    IP.BirthDate = System.Convert.ToDateTime(Tmp);
                    break;
                default:
                    System.Console.WriteLine("Invalid option, exiting.");
                    return;
            }
            System.Console.WriteLine("");
        }

        public static void XRemovePeople()
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("Type people index:");
            int Key = System.Convert.ToInt32(System.Console.ReadLine());
            // The entry found by index is passed to the manager for removal.
            PManager.RemovePeople(PManager[Key]);
            System.Console.WriteLine("");
        }

        public static void Main()
        {
            ObjectApp();
        }

        public static void ObjectApp()
        {
            Borland.Delphi.System.Unit.IsConsole = true;
            FernandoVM.XPrevail.XPrevailFactory Factory = FernandoVM.XPrevail.XPrevailServices.Factory;
            // The data folder is resolved against the current working directory, so where state is
            // kept depends on where the program is started.
            FernandoVM.XPrevail.Engines.ExtremePrevalenceEngine Engine = Factory.NewExtremePrevalenceEngine(new System.Type[] { typeof(untGenerateKeys.GenerateKeys), typeof(PeopleManager) }, System.IO.Path.Combine(System.Environment.CurrentDirectory, "data"));
            // Each prevalent system is fetched by its type through the multi-system engine; the
            // handlers reach them only through these static fields.
            GenKeys = ((untGenerateKeys.GenerateKeys)(((FernandoVM.XPrevail.Engines.MultiSystemsPrevalenceEngine)(Engine)).PrevalentSystems(typeof(untGenerateKeys.GenerateKeys))));
            PManager = ((PeopleManager)(((FernandoVM.XPrevail.Engines.MultiSystemsPrevalenceEngine)(Engine)).PrevalentSystems(typeof(PeopleManager))));
            ((FernandoVM.XPrevail.Engines.MultiSystemsPrevalenceEngine)(Engine)).RegisterAspect(new FernandoVM.XPrevail.Aspects.Impl.TraceAspect(null, true));
            int Options = 0;
            System.Console.WriteLine("Welcome to ObjectApp, XPrevail sample - By Sam Sample");
            System.Console.WriteLine("XPrevail is trademark of Sam Sample");
            System.Console.WriteLine("");
            if (Options != 9)
            {
                do
                {
                    System.Console.WriteLine("Type your choice:");
                    System.Console.WriteLine(" (2) Add people");
                    System.Console.WriteLine(" (4) Remove people");
                    System.Console.WriteLine(" (5) Edit people");
                    System.Console.WriteLine(" (6) Show peoples");
                    System.Console.WriteLine(" (8) Take a snapshot");
                    System.Console.WriteLine(" (9) Exit");
                    try
                    {
                        // Non-numeric input is caught below and turned into 0, which the filter
                        // then reports as invalid. The end of input exits as (9) does.
                        Options = System.Convert.ToInt32(System.Console.ReadLine() ?? "9");
                    }
                    catch (System.Exception E_)
                    {
                        // Unwraps objects that were thrown without deriving from Exception;
                        // ExceptObject is set only for the moment the handler runs.
                        object E = E_ is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E_).WrappedException : E_;
                        Borland.Delphi.System.Unit.ExceptObject = E;
                        Options = 0;
                        Borland.Delphi.System.Unit.ExceptObject = null;
                    }
                    System.Console.WriteLine("");
                    if (!(Options == 2))
                    {
                        // Lets through only 2, 4, 5, 6, 8 and 9. For example, 3 fails Options < 4,
                        // 7 falls in the 7 to 8 gap, and 10 fails Options >= 10.
                        if (Options < 4 || (Options >= 7 && (Options < 8 || Options >= 10)))
                        {
                            System.Console.WriteLine("Invalid option...");
                            System.Console.WriteLine("");
                            continue;
                        }
                    }
                    try
                    {
                        switch (Options)
                        {
                            // Returning here leaves ObjectApp and so ends Main.
                            case 9:
                                return;
                            case 2:
                                XAddPeople();
                                break;
                            case 4:
                                XRemovePeople();
                                break;
                            case 5:
                                XEditPeople();
                                break;
                            case 6:
                                ShowPeoples();
                                break;
                            // Asks the engine to write a snapshot of both prevalent systems.
                            case 8:
                                ((FernandoVM.XPrevail.Engines.MultiSystemsPrevalenceEngine)(Engine)).TakeSnapshot();
                                break;
                        }
                    }
                    catch (System.FormatException)
                    {
                        // Text that a prompt can't parse throws before anything is changed, so the
                        // operation is left and the menu shown again.
                        System.Console.WriteLine("Invalid value, exiting.");
                        System.Console.WriteLine("");
                    }
                } while (Options != 9);
            }
        }
    }
}
