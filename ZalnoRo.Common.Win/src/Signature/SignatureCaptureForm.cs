/*
 * Runs a list of steps on a signature pad through WizCtl and collects a result for each completed
 * step in Result. Load connects the pad, picks layout data for it and calls NextStep. NextStep
 * builds the screen for the current step and puts that step's handler on the shared callback. When
 * the pad sends Next or OK, the handler records a result and calls NextStep again, until the list
 * runs out; then CloseScript disconnects and OK is enabled. A Cancel on the pad stops the run and
 * resets, Sign Again restarts from the first step, and the dialog closes through the button panel
 * or the auto-close timer.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using Florentis;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZalnoRo.Common.Win;

namespace ZalnoRo.Common.Win.Signature
{
    public partial class SignatureCaptureForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// When true, finishing every step starts the countdown that closes the dialog with OK,
        /// unless a reset has already happened.
        /// </summary>
        readonly bool enableAutoClose;
        /// <summary>
        /// Set after a connect in Load or Reset and cleared at the end of CloseScript; Cancel only
        /// tears down the pad session while it is true.
        /// </summary>
        bool scriptIsRunning;

        /// <summary>
        /// The one callback object registered with WizCtl; each step swaps its EventHandler
        /// delegate and registers it again.
        /// </summary>
        readonly WizardCallback callback;
        /// <summary>
        /// Layout data for the connected pad: fonts, button width and line positions. When it is
        /// null there is no supported pad and no step runs.
        /// </summary>
        ZalnoRoPad pad;
        readonly List<SignaturePadStepBase> Steps;
        /// <summary>
        /// Filled in step order and cleared by Reset. Text and checkbox steps always add an entry;
        /// a signature step adds one only if something was signed.
        /// </summary>
        public List<SignaturePadStepResultBase> Result = new List<SignaturePadStepResultBase>();

        /// <summary>
        /// Index of the step NextStep shows next; it goes up right after that step's screen is
        /// built.
        /// </summary>
        int currentStep;

        /// <summary>
        /// Reset clears this, so after a pad cancel or Sign Again the dialog never closes on its
        /// own.
        /// </summary>
        bool allowAutoClose = true;
        /// <summary>
        /// Timer ticks counted down before the dialog closes itself.
        /// </summary>
        int timeLeft = 5;

        /// <summary>
        /// Commands the bottom buttons stand for, read from each button's Tag.
        /// </summary>
        enum SignatureCaptureCommand { OK, Cancel, Sign }

        protected SignatureCaptureForm()
        {
            InitializeComponent();
            // The licence is set here so that it is in place before Load calls PadConnect.
            WizCtl.Licence = ZalnoRo.Common.Win.Constants.WACOM_SIGNATURE_SDK_KEY;
        }

        public SignatureCaptureForm(List<SignaturePadStepBase> steps, bool enableAutoClose) : this()
        {

            Steps = steps;
            this.enableAutoClose = enableAutoClose;

            // Registered with a null delegate so the control has a handler object from the start;
            // each step fills in the delegate later.
            callback = new WizardCallback()
            {
                EventHandler = null
            };
            WizCtl.SetEventHandler(callback);
            scriptIsRunning = false;
        }


        /// <summary>
        /// Sign and OK stay disabled until a run ends. A failed connect throws, and OnLoad turns
        /// that into an aborted dialog. With no supported pad, the handler stops after the status
        /// message, so only Cancel does anything.
        /// </summary>
        private void SignatureCaptureForm_Load(object sender, EventArgs e)
        {
            Print("Starting...");

            UpdateButtonEnabledState(SignatureCaptureCommand.Sign, false);
            UpdateButtonEnabledState(SignatureCaptureCommand.OK, false);

            UpdateButtonCaption(SignatureCaptureCommand.OK, "OK");

            if (!WizCtl.PadConnect())
                throw new SignaturePadConnectionException();

            scriptIsRunning = true;

            Print(string.Format("Pad detected: {0} x {1}", WizCtl.PadWidth, WizCtl.PadHeight));

            pad = SignatureHelper.GetZalnoRoPad(WizCtl);

            if (pad == null)
            {
                Print("No compatible devices found");
                return;
            }

            Print(pad.Model);
            this.HtmlText = string.Format("<size=+2>{0}<size=+1> {1}", "Signature Capture", pad.Model);
            base.Text = string.Format("{0} - {1}", "Signature Capture", pad.Model);
            // Only the first step starts here; pad events drive every later step.
            NextStep();
        }

        /// <summary>
        /// A pad that cannot connect ends the dialog, and ShowDialog hands its exception to the
        /// caller (under Mono an exception out of Load goes to the thread's exception handler and
        /// ShowDialog throws ObjectDisposedException instead).
        /// </summary>
        SignaturePadConnectionException padConnectionException;

        /// <summary>
        /// The Load event is raised inside base.OnLoad, so the connection exception thrown by its
        /// handler arrives here, and setting DialogResult to Abort ends the modal loop.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch (SignaturePadConnectionException ex)
            {
                padConnectionException = ex;
                DialogResult = DialogResult.Abort;
            }
        }

        /// <summary>
        /// Declared with new, so the stored exception is thrown again only when ShowDialog is
        /// called through a SignatureCaptureForm reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            var result = base.ShowDialog();
            if (padConnectionException != null)
                throw padConnectionException;
            return result;
        }

        SignatureCaptureCommand GetButtonCommand(DevExpress.XtraBars.Docking2010.IButton button)
        {
            var winButton = button as DevExpress.XtraBars.Docking2010.WindowsUIButton;
            // A button whose Tag is null counts as OK.
            var cmd = (button != null && winButton.Tag != null) ? (SignatureCaptureCommand)winButton.Tag : SignatureCaptureCommand.OK;
            return cmd;
        }

        void Print(string txt)
        {
            labelControlStatus.Text = txt;
            // DoEvents lets the label repaint while the UI thread is busy with pad calls.
            Application.DoEvents();
        }

        /// <summary>
        /// Ends the pad session. Reset(false) then reconnects without throwing and clears earlier
        /// results, so Sign Again starts from a clean state.
        /// </summary>
        void ScriptCancelled()
        {
            CloseScript();

            Print("Canceled.");

            Reset(false);
        }

        /// <summary>
        /// Errors from the pad are shown to the user and not thrown again. The finally always
        /// removes the step handler and enables Sign Again, and scriptIsRunning is cleared after
        /// it.
        /// </summary>
        void CloseScript()
        {
            Print("Finishing...");

            try
            {
                WizCtl.Reset();
                WizCtl.Display();
                WizCtl.PadDisconnect();
            }
            catch (Exception e)
            {
                XtraMessageBox.Show("An error occurred while attempting to disconnect from the signature pad. " + Environment.NewLine + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                callback.EventHandler = null;
                // Registering a null delegate stops the last step's handler from reacting to later
                // pad events.
                WizCtl.SetEventHandler(callback); //reset the event handler

                UpdateButtonEnabledState(SignatureCaptureCommand.Sign, true);
            }

            scriptIsRunning = false;
        }

        void NextStep()
        {
            // For example, with three steps, calls with currentStep 0, 1 and 2 each build a
            // screen, and the fourth call, with currentStep 3, ends the run.
            if (currentStep <= Steps.Count - 1)
            {
                var step = Steps[currentStep];
                Print(step.StepDisplayText);

                if (step is SignaturePadTextStep)
                {
                    TextStep(step as SignaturePadTextStep);
                }
                else
                {
                    if (step is SignaturePadSignStep)
                    {
                        SignStep(step as SignaturePadSignStep);
                    }
                    else
                    {
                        if (step is SignaturePadCheckboxStep)
                        {
                            CheckboxStep(step as SignaturePadCheckboxStep);
                        }
                    }
                }

                // The index goes up after the screen is built, so the next call, made from this
                // step's handler, takes the following step.
                currentStep++;
            }
            else
            {
                Print("Done.");

                CloseScript();

                // OK becomes usable only once the step list is finished.
                UpdateButtonEnabledState(SignatureCaptureCommand.OK, true);

                if (allowAutoClose && enableAutoClose)
                    timerAutoClose.Enabled = true;
            }

        }

        /// <summary>
        /// Text at the top left and Cancel and Next at the bottom; Next stores a result that holds
        /// only the step ID.
        /// </summary>
        void TextStep(SignaturePadTextStep textStep)
        {
            // Reset clears the objects of the previous screen before this one is built.
            WizCtl.Reset();

            // The font is switched before each group of objects, so text and buttons use the pad's
            // own sizes.
            WizCtl.Font = pad.TextFont;

            WizCtl.AddObject(ObjectType.ObjectText,
                             "txt",
                             "left",
                             "top",
                             textStep.Text,
                             null);

            WizCtl.Font = pad.ButtonFont;

            WizCtl.AddObject(ObjectType.ObjectButton,
                 "Cancel",
                  "left",
                  "bottom",
                  "Cancel",
                  pad.ButtonWith);

            WizCtl.AddObject(ObjectType.ObjectButton,
                "Next",
                 "right",
                 "bottom",
                 "Next",
                 pad.ButtonWith);

            // The ids in this switch match the names given to AddObject above.
            callback.EventHandler = delegate (object clt, object id, object type)
            {
                switch (id.ToString())
                {
                    case "Next":
                        Result.Add(new SignaturePadStepResultBase() { ID = textStep.ID });
                        NextStep();
                        break;
                    case "Cancel":
                        ScriptCancelled();
                        break;
                    default:
                        Print("Unexpected pad event: " + (id == null ? null : id.ToString()));
                        break;
                }
            };
            WizCtl.SetEventHandler(callback);

            // Display sends the built screen to the pad.
            WizCtl.Display();
        }

        /// <summary>
        /// Shows a ticked checkbox in the middle with Cancel and Next below it; Next stores whether
        /// the box was checked.
        /// </summary>
        void CheckboxStep(SignaturePadCheckboxStep checkboxStep)
        {
            WizCtl.Reset();

            WizCtl.Font = pad.TextFont;

            WizCtl.AddObject(ObjectType.ObjectCheckbox,
                             "Check",
                             "centre",
                             "middle",
                             checkboxStep.Text,
                             CheckboxOptions.CheckboxDisplayTick);


            WizCtl.Font = pad.ButtonFont;

            WizCtl.AddObject(ObjectType.ObjectButton,
                             "Cancel",
                             "left",
                             "bottom",
                             "Cancel",
                             pad.ButtonWith);

            WizCtl.AddObject(ObjectType.ObjectButton,
                            "Next",
                            "right",
                            "bottom",
                            "Next",
                             pad.ButtonWith);

            // The handler captures this variable. Each Check event flips it, so touching the box
            // twice leaves it false.
            bool isChecked = false;

            callback.EventHandler = delegate (object clt, object id, object type)
            {
                switch (id.ToString())
                {
                    case "Next":
                        Result.Add(new SignaturePadCheckboxStepResult() { ID = checkboxStep.ID, Value = isChecked });
                        NextStep();
                        break;
                    case "Cancel":
                        ScriptCancelled();
                        break;
                    case "Check":
                        isChecked = !isChecked;
                        break;
                    default:
                        Print("Unexpected pad event: " + (id == null ? null : id.ToString()));
                        break;
                }
            };
            WizCtl.SetEventHandler(callback);

            WizCtl.Display();
        }

        void SignatureCaptured(byte[] image, string caption)
        {
            // Image.FromStream needs its stream open for as long as the image lives, so a Bitmap
            // copy goes into the gallery before both are disposed.
            using (MemoryStream stream = new MemoryStream(image))
            using (Image source = Image.FromStream(stream))
            {
                GalleryItem newItem = new GalleryItem
                {
                    Caption = caption,
                    Image = new Bitmap(source)
                };

                // Groups[0] is the only group, the one created in the designer.
                galleryControl1.Gallery.Groups[0].Items.Add(newItem);

                stream.Close();
            }
        }

        /// <summary>
        /// Builds the signing screen: a prompt, a signature line, an optional hash, the signature
        /// area, the who and why texts, and Cancel, Clear and OK buttons.
        /// </summary>
        void SignStep(SignaturePadSignStep signStep)
        {
            WizCtl.Reset();

            WizCtl.Font = pad.TextFont;

            WizCtl.AddObject(ObjectType.ObjectText,
                             "txt",
                             "centre",
                             "top",
                             "Please sign below...",
                             null);

            WizCtl.Font = pad.SigLineFont;

            // One pad model gets its line on the left and its buttons stacked on the right edge;
            // every other pad centres the line and puts the buttons along the bottom.
            var x = pad.Model == "STU-300" ? "left" : "centre";
            WizCtl.AddObject(ObjectType.ObjectText,
                             "txt",
                             x,
                             pad.SignatureLineY,
                             "X..............................",
                             null);

            // When HashData is set, its MD5 hash is added to the script as a hash object named
            // HashDataName; when it is null or empty, no hash object is added.
            if (!string.IsNullOrEmpty(signStep.HashData))
            {
                Hash hash = new HashClass
                {
                    Type = HashType.HashMD5
                };

                hash.Add(signStep.HashData);

                WizCtl.AddObject(ObjectType.ObjectHash,
                                signStep.HashDataName,
                                 0,
                                 0,
                                 hash,
                                 null);
            }

            WizCtl.Font = pad.TextFont;

            // The signature object is SigCtl.Signature, which is how the OK handler reads the
            // capture back from SigCtl.
            WizCtl.AddObject(ObjectType.ObjectSignature,
                             "Sig",
                             0,
                             0,
                             SigCtl.Signature,
                             null);

            WizCtl.AddObject(ObjectType.ObjectText,
                             "who",
                             "right",
                             pad.WhoY,
                             signStep.Who,
                             null);

            WizCtl.AddObject(ObjectType.ObjectText,
                             "why",
                             "right",
                             pad.WhyY,
                             signStep.Why,
                             null);

            WizCtl.Font = pad.ButtonFont;

            if (pad.Model == "STU-300")
            {
                WizCtl.AddObject(ObjectType.ObjectButton,
                              "Cancel",
                              "right",
                              "top",
                              "Cancel",
                              pad.ButtonWith);

                WizCtl.AddObject(ObjectType.ObjectButton,
                              "Clear",
                              "right",
                              "middle",
                              "Clear",
                              pad.ButtonWith);

                WizCtl.AddObject(ObjectType.ObjectButton,
                              "OK",
                              "right",
                              "bottom",
                              "OK",
                              pad.ButtonWith);
            }
            else
            {
                WizCtl.AddObject(ObjectType.ObjectButton,
                              "Cancel",
                              "left",
                              "bottom",
                              "Cancel",
                              pad.ButtonWith);

                WizCtl.AddObject(ObjectType.ObjectButton,
                              "Clear",
                              "center",
                              "bottom",
                              "Clear",
                              pad.ButtonWith);

                WizCtl.AddObject(ObjectType.ObjectButton,
                              "OK",
                              "right",
                              "bottom",
                              "OK",
                              pad.ButtonWith);
            }

            callback.EventHandler = delegate (object clt, object id, object type)
            {
                switch (id.ToString())
                {
                    case "OK":
                        {
                            Print("Signature captured.");

                            SigObj sig = (SigObj)SigCtl.Signature;
                            // If nothing was signed, OK still moves to the next step but stores no
                            // result for this one.
                            if (sig.IsCaptured)
                            {
                                // Stores the local time in the short "g" date and time format on
                                // the signature before the image and SigData are read.
                                sig.set_ExtraData("DateTime", DateTime.Now.ToString("g"));

                                var image = SignatureHelper.GetSignatureImage(sig);

                                // The Who text becomes the gallery caption.
                                SignatureCaptured(image, signStep.Who);

                                Result.Add(new SignaturePadSignStepResult()
                                {
                                    ID = signStep.ID,
                                    SignatureData = (byte[])sig.SigData,
                                    SignatureImage = image
                                });

                            }
                            NextStep();
                        }
                        break;
                    case "Cancel":
                        ScriptCancelled();
                        break;
                    case "Clear":
                        break;
                    default:
                        Print("Unexpected pad event: " + (id == null ? null : id.ToString()));
                        break;
                }
            };
            WizCtl.SetEventHandler(callback);

            WizCtl.Display();
        }

        /// <summary>
        /// Closes with OK; Result keeps whatever has been captured so far.
        /// </summary>
        void Complete()
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Closes with Cancel, first tearing down the pad session if one is running.
        /// </summary>
        void Cancel()
        {
            labelControlStatus.Text = "Canceled.";
            Print("Cancel...");

            if (scriptIsRunning)
            {
                ScriptCancelled();
            }
            else
            {
                Print("Script is not running");
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// throwOnError is false after a cancel from the pad and true for Sign Again. Result, the
        /// gallery and the step index start over.
        /// </summary>
        void Reset(bool throwOnError)
        {
            // With throwOnError false, a failed reconnect is ignored and the state is reset
            // anyway.
            if (!WizCtl.PadConnect() && throwOnError)
                throw new SignaturePadConnectionException();

            scriptIsRunning = true;

            galleryControl1.Gallery.Groups[0].Items.Clear();
            Result.Clear();
            timerAutoClose.Enabled = false;
            allowAutoClose = false;

            UpdateButtonCaption(SignatureCaptureCommand.OK, "OK");

            currentStep = 0;
        }

        /// <summary>
        /// Sign Again resets and starts again from step 0; with throwOnError true, a failed connect
        /// throws out of this handler.
        /// </summary>
        private void windowsUIButtonPanel1_ButtonClick(object sender, DevExpress.XtraBars.Docking2010.ButtonEventArgs e)
        {
            var cmd = GetButtonCommand(e.Button);

            switch (cmd)
            {
                case SignatureCaptureCommand.OK:
                    Complete();
                    break;
                case SignatureCaptureCommand.Cancel:
                    Cancel();
                    break;
                case SignatureCaptureCommand.Sign:
                    Reset(true);
                    NextStep();
                    break;
            }
        }


        /// <summary>
        /// Changes every button whose Tag equals the command.
        /// </summary>
        void UpdateButtonEnabledState(SignatureCaptureCommand command, bool enabled)
        {
            foreach (DevExpress.XtraBars.Docking2010.WindowsUIButton button in windowsUIButtonPanel1.Buttons)
            {
                if ((SignatureCaptureCommand)button.Tag == command)
                {
                    button.Enabled = enabled;
                }
            }
        }

        void UpdateButtonCaption(SignatureCaptureCommand command, string caption)
        {
            foreach (DevExpress.XtraBars.Docking2010.WindowsUIButton button in windowsUIButtonPanel1.Buttons)
            {
                if ((SignatureCaptureCommand)button.Tag == command)
                {
                    button.Caption = caption;
                }
            }
        }

        /// <summary>
        /// For example, timeLeft starts at 5 and ticks come every 1000 ms. The ticks show "OK (5)"
        /// down to "OK (1)", and the sixth tick, about six seconds after the run ends, stops the
        /// timer and closes with OK.
        /// </summary>
        private void timerAutoClose_Tick(object sender, EventArgs e)
        {
            if (timeLeft > 0)
            {
                if (!IsDisposed)
                {
                    timeLeft--;
                    UpdateButtonCaption(SignatureCaptureCommand.OK, string.Format("OK ({0})", timeLeft + 1));
                }
            }
            else
            {
                timerAutoClose.Stop();
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
