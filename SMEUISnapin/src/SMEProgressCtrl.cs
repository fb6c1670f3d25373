/*
 * Adapts a WinForms ProgressBar to a call style where position and step setters return the
 * previous value. It starts at 0 within 0–100 with a step of 1. StepIt and OffsetPos both go
 * through SetPos.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System;using System.Drawing;
using SMEStrings;

namespace SMEUISnapin
{
    [ComplexBindingProperties]
    [DesignerCategory("code")]
    [Docking(DockingBehavior.Ask)]
    [Designer(typeof(ControlDesigner))]
    // Summary:
    //     Displays a Progress Control.
    public class SMEProgressCtrl : ProgressBar
    {
        public SMEProgressCtrl()
        {
            this.Value = 0;

            this.Step = 1;
            this.Maximum = 100;
            this.Minimum = 0;
            this.ForeColor = Color.Green;
            StringTable.InitializeCulture(null);
            this.InitializeComponent();
        }

        public void InitializeComponent()
        {
            
        }

        public void SetRange(int nLower, int nUpper)
        {
            Maximum = nUpper;
            Minimum = nLower;
        }

        public int SetPos(int nPos)
        {
            int nOldPos = Value;
            // The ProgressBar Value setter throws if nPos lies outside Minimum..Maximum, so
            // nothing clamps positions here.
            Value = nPos;
            return nOldPos;
        }

        public int StepIt()
        {
            // For example, at 100 within 0–100 with a step of 1, this sets 101 and throws instead
            // of stopping at the maximum.
            return SetPos(Value + Step);
        }

        public int OffsetPos(int nPos)
        {
            // A negative nPos moves the bar backward. The same range limit applies.
            return SetPos(Value + nPos);
        }

        public int SetStep(int nStep)
        {
            int nOldStep = Step;
            Step = nStep;
            return nOldStep;
        }

        public void GetRange(out int nLower, out int nUpper)
        {
            nUpper = Maximum;
            nLower = Minimum;
        }

        public int GetPos()
        {
            return Value;
        }
    }
}
