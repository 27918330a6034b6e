namespace VELSATEC.ToolBox
{
    using System.Windows.Forms;
    
    
    partial class DiagnosticsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticsForm));
            this.connectButton = new System.Windows.Forms.Button();
            this.bridgeVersion = new System.Windows.Forms.TextBox();
            this.standVersion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.footControlVersion = new System.Windows.Forms.TextBox();
            this.powerDriverVersion = new System.Windows.Forms.TextBox();
            this.pumpDriverVersion = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pEast = new System.Windows.Forms.Panel();
            this.pB = new System.Windows.Forms.Panel();
            this.pRight = new System.Windows.Forms.Panel();
            this.pDown = new System.Windows.Forms.Panel();
            this.pLeft = new System.Windows.Forms.Panel();
            this.pSouth = new System.Windows.Forms.Panel();
            this.pNorth = new System.Windows.Forms.Panel();
            this.pA = new System.Windows.Forms.Panel();
            this.pJoystickEast = new System.Windows.Forms.Panel();
            this.pWest = new System.Windows.Forms.Panel();
            this.pJoystickNorth = new System.Windows.Forms.Panel();
            this.pJoystickSouth = new System.Windows.Forms.Panel();
            this.pJoystickWest = new System.Windows.Forms.Panel();
            this.speederValue = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.instrument6Type = new System.Windows.Forms.TextBox();
            this.instrument6 = new System.Windows.Forms.Panel();
            this.instrument5Type = new System.Windows.Forms.TextBox();
            this.instrument5 = new System.Windows.Forms.Panel();
            this.instrument4Type = new System.Windows.Forms.TextBox();
            this.instrument4 = new System.Windows.Forms.Panel();
            this.instrument3Type = new System.Windows.Forms.TextBox();
            this.instrument3 = new System.Windows.Forms.Panel();
            this.instrument2Type = new System.Windows.Forms.TextBox();
            this.instrument2 = new System.Windows.Forms.Panel();
            this.instrument1Type = new System.Windows.Forms.TextBox();
            this.instrument1 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.largeSuctionChair = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.suctionClean = new System.Windows.Forms.Panel();
            this.smallSuctionChair = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.largeSuction = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cButton = new System.Windows.Forms.Panel();
            this.lampSensor = new System.Windows.Forms.Panel();
            this.cupFiller = new System.Windows.Forms.Panel();
            this.cuspidorFlush = new System.Windows.Forms.Panel();
            this.smallSuction = new System.Windows.Forms.Panel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.backPulses = new System.Windows.Forms.TextBox();
            this.seatPulses = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.serialNumber = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(12, 417);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(79, 27);
            this.connectButton.TabIndex = 0;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // bridgeVersion
            // 
            this.bridgeVersion.Location = new System.Drawing.Point(97, 17);
            this.bridgeVersion.Name = "bridgeVersion";
            this.bridgeVersion.ReadOnly = true;
            this.bridgeVersion.Size = new System.Drawing.Size(78, 20);
            this.bridgeVersion.TabIndex = 1;
            // 
            // standVersion
            // 
            this.standVersion.Location = new System.Drawing.Point(97, 69);
            this.standVersion.Name = "standVersion";
            this.standVersion.ReadOnly = true;
            this.standVersion.Size = new System.Drawing.Size(78, 20);
            this.standVersion.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Bridge";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Stand controller";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Foot controller";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Power driver";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Pump driver";
            // 
            // footControlVersion
            // 
            this.footControlVersion.Location = new System.Drawing.Point(97, 43);
            this.footControlVersion.Name = "footControlVersion";
            this.footControlVersion.ReadOnly = true;
            this.footControlVersion.Size = new System.Drawing.Size(78, 20);
            this.footControlVersion.TabIndex = 11;
            // 
            // powerDriverVersion
            // 
            this.powerDriverVersion.Location = new System.Drawing.Point(97, 95);
            this.powerDriverVersion.Name = "powerDriverVersion";
            this.powerDriverVersion.ReadOnly = true;
            this.powerDriverVersion.Size = new System.Drawing.Size(78, 20);
            this.powerDriverVersion.TabIndex = 12;
            // 
            // pumpDriverVersion
            // 
            this.pumpDriverVersion.Location = new System.Drawing.Point(97, 122);
            this.pumpDriverVersion.Name = "pumpDriverVersion";
            this.pumpDriverVersion.ReadOnly = true;
            this.pumpDriverVersion.Size = new System.Drawing.Size(78, 20);
            this.pumpDriverVersion.TabIndex = 13;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.footControlVersion);
            this.groupBox1.Controls.Add(this.pumpDriverVersion);
            this.groupBox1.Controls.Add(this.bridgeVersion);
            this.groupBox1.Controls.Add(this.powerDriverVersion);
            this.groupBox1.Controls.Add(this.standVersion);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(199, 199);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(188, 150);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "PCB firmware versions";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(553, 415);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(79, 27);
            this.button2.TabIndex = 15;
            this.button2.Text = "Close";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::VELSATEC.ToolBox.Properties.Resources.joystick_basic;
            this.pictureBox2.Location = new System.Drawing.Point(11, 17);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(157, 140);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::VELSATEC.ToolBox.Properties.Resources.fc_basic;
            this.pictureBox1.Location = new System.Drawing.Point(11, 167);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(157, 203);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 16;
            this.pictureBox1.TabStop = false;
            // 
            // pEast
            // 
            this.pEast.BackColor = System.Drawing.Color.DarkOrange;
            this.pEast.Location = new System.Drawing.Point(125, 212);
            this.pEast.Name = "pEast";
            this.pEast.Size = new System.Drawing.Size(28, 27);
            this.pEast.TabIndex = 18;
            // 
            // pB
            // 
            this.pB.BackColor = System.Drawing.Color.DarkOrange;
            this.pB.Location = new System.Drawing.Point(125, 269);
            this.pB.Name = "pB";
            this.pB.Size = new System.Drawing.Size(28, 27);
            this.pB.TabIndex = 19;
            // 
            // pRight
            // 
            this.pRight.BackColor = System.Drawing.Color.DarkOrange;
            this.pRight.Location = new System.Drawing.Point(125, 329);
            this.pRight.Name = "pRight";
            this.pRight.Size = new System.Drawing.Size(28, 27);
            this.pRight.TabIndex = 20;
            // 
            // pDown
            // 
            this.pDown.BackColor = System.Drawing.Color.DarkOrange;
            this.pDown.Location = new System.Drawing.Point(76, 329);
            this.pDown.Name = "pDown";
            this.pDown.Size = new System.Drawing.Size(28, 27);
            this.pDown.TabIndex = 21;
            // 
            // pLeft
            // 
            this.pLeft.BackColor = System.Drawing.Color.DarkOrange;
            this.pLeft.Location = new System.Drawing.Point(27, 329);
            this.pLeft.Name = "pLeft";
            this.pLeft.Size = new System.Drawing.Size(28, 27);
            this.pLeft.TabIndex = 22;
            // 
            // pSouth
            // 
            this.pSouth.BackColor = System.Drawing.Color.DarkOrange;
            this.pSouth.Location = new System.Drawing.Point(76, 237);
            this.pSouth.Name = "pSouth";
            this.pSouth.Size = new System.Drawing.Size(28, 27);
            this.pSouth.TabIndex = 23;
            // 
            // pNorth
            // 
            this.pNorth.BackColor = System.Drawing.Color.DarkOrange;
            this.pNorth.Location = new System.Drawing.Point(76, 190);
            this.pNorth.Name = "pNorth";
            this.pNorth.Size = new System.Drawing.Size(28, 27);
            this.pNorth.TabIndex = 24;
            // 
            // pA
            // 
            this.pA.BackColor = System.Drawing.Color.DarkOrange;
            this.pA.Location = new System.Drawing.Point(27, 269);
            this.pA.Name = "pA";
            this.pA.Size = new System.Drawing.Size(28, 27);
            this.pA.TabIndex = 25;
            // 
            // pJoystickEast
            // 
            this.pJoystickEast.BackColor = System.Drawing.Color.DarkOrange;
            this.pJoystickEast.Location = new System.Drawing.Point(125, 73);
            this.pJoystickEast.Name = "pJoystickEast";
            this.pJoystickEast.Size = new System.Drawing.Size(28, 27);
            this.pJoystickEast.TabIndex = 26;
            // 
            // pWest
            // 
            this.pWest.BackColor = System.Drawing.Color.DarkOrange;
            this.pWest.Location = new System.Drawing.Point(27, 211);
            this.pWest.Name = "pWest";
            this.pWest.Size = new System.Drawing.Size(28, 27);
            this.pWest.TabIndex = 23;
            // 
            // pJoystickNorth
            // 
            this.pJoystickNorth.BackColor = System.Drawing.Color.DarkOrange;
            this.pJoystickNorth.Location = new System.Drawing.Point(77, 52);
            this.pJoystickNorth.Name = "pJoystickNorth";
            this.pJoystickNorth.Size = new System.Drawing.Size(28, 27);
            this.pJoystickNorth.TabIndex = 27;
            // 
            // pJoystickSouth
            // 
            this.pJoystickSouth.BackColor = System.Drawing.Color.DarkOrange;
            this.pJoystickSouth.Location = new System.Drawing.Point(77, 100);
            this.pJoystickSouth.Name = "pJoystickSouth";
            this.pJoystickSouth.Size = new System.Drawing.Size(28, 27);
            this.pJoystickSouth.TabIndex = 28;
            // 
            // pJoystickWest
            // 
            this.pJoystickWest.BackColor = System.Drawing.Color.DarkOrange;
            this.pJoystickWest.Location = new System.Drawing.Point(28, 73);
            this.pJoystickWest.Name = "pJoystickWest";
            this.pJoystickWest.Size = new System.Drawing.Size(28, 27);
            this.pJoystickWest.TabIndex = 29;
            // 
            // speederValue
            // 
            this.speederValue.Location = new System.Drawing.Point(107, 376);
            this.speederValue.Name = "speederValue";
            this.speederValue.Size = new System.Drawing.Size(62, 19);
            this.speederValue.TabIndex = 30;
            this.speederValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.instrument6Type);
            this.groupBox2.Controls.Add(this.instrument6);
            this.groupBox2.Controls.Add(this.instrument5Type);
            this.groupBox2.Controls.Add(this.instrument5);
            this.groupBox2.Controls.Add(this.instrument4Type);
            this.groupBox2.Controls.Add(this.instrument4);
            this.groupBox2.Controls.Add(this.instrument3Type);
            this.groupBox2.Controls.Add(this.instrument3);
            this.groupBox2.Controls.Add(this.instrument2Type);
            this.groupBox2.Controls.Add(this.instrument2);
            this.groupBox2.Controls.Add(this.instrument1Type);
            this.groupBox2.Controls.Add(this.instrument1);
            this.groupBox2.Location = new System.Drawing.Point(199, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(154, 181);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Instruments";
            // 
            // instrument6Type
            // 
            this.instrument6Type.Location = new System.Drawing.Point(35, 149);
            this.instrument6Type.Name = "instrument6Type";
            this.instrument6Type.ReadOnly = true;
            this.instrument6Type.Size = new System.Drawing.Size(113, 20);
            this.instrument6Type.TabIndex = 36;
            this.instrument6Type.Text = "No instrument";
            // 
            // instrument6
            // 
            this.instrument6.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument6.Location = new System.Drawing.Point(9, 149);
            this.instrument6.Name = "instrument6";
            this.instrument6.Size = new System.Drawing.Size(20, 20);
            this.instrument6.TabIndex = 35;
            // 
            // instrument5Type
            // 
            this.instrument5Type.Location = new System.Drawing.Point(35, 123);
            this.instrument5Type.Name = "instrument5Type";
            this.instrument5Type.ReadOnly = true;
            this.instrument5Type.Size = new System.Drawing.Size(113, 20);
            this.instrument5Type.TabIndex = 34;
            this.instrument5Type.Text = "No instrument";
            // 
            // instrument5
            // 
            this.instrument5.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument5.Location = new System.Drawing.Point(9, 123);
            this.instrument5.Name = "instrument5";
            this.instrument5.Size = new System.Drawing.Size(20, 20);
            this.instrument5.TabIndex = 33;
            // 
            // instrument4Type
            // 
            this.instrument4Type.Location = new System.Drawing.Point(35, 97);
            this.instrument4Type.Name = "instrument4Type";
            this.instrument4Type.ReadOnly = true;
            this.instrument4Type.Size = new System.Drawing.Size(113, 20);
            this.instrument4Type.TabIndex = 32;
            this.instrument4Type.Text = "No instrument";
            // 
            // instrument4
            // 
            this.instrument4.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument4.Location = new System.Drawing.Point(9, 97);
            this.instrument4.Name = "instrument4";
            this.instrument4.Size = new System.Drawing.Size(20, 20);
            this.instrument4.TabIndex = 31;
            // 
            // instrument3Type
            // 
            this.instrument3Type.Location = new System.Drawing.Point(35, 71);
            this.instrument3Type.Name = "instrument3Type";
            this.instrument3Type.ReadOnly = true;
            this.instrument3Type.Size = new System.Drawing.Size(113, 20);
            this.instrument3Type.TabIndex = 30;
            this.instrument3Type.Text = "No instrument";
            // 
            // instrument3
            // 
            this.instrument3.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument3.Location = new System.Drawing.Point(9, 71);
            this.instrument3.Name = "instrument3";
            this.instrument3.Size = new System.Drawing.Size(20, 20);
            this.instrument3.TabIndex = 29;
            // 
            // instrument2Type
            // 
            this.instrument2Type.Location = new System.Drawing.Point(35, 45);
            this.instrument2Type.Name = "instrument2Type";
            this.instrument2Type.ReadOnly = true;
            this.instrument2Type.Size = new System.Drawing.Size(113, 20);
            this.instrument2Type.TabIndex = 28;
            this.instrument2Type.Text = "No instrument";
            // 
            // instrument2
            // 
            this.instrument2.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument2.Location = new System.Drawing.Point(9, 45);
            this.instrument2.Name = "instrument2";
            this.instrument2.Size = new System.Drawing.Size(20, 20);
            this.instrument2.TabIndex = 27;
            // 
            // instrument1Type
            // 
            this.instrument1Type.Location = new System.Drawing.Point(35, 19);
            this.instrument1Type.Name = "instrument1Type";
            this.instrument1Type.ReadOnly = true;
            this.instrument1Type.Size = new System.Drawing.Size(113, 20);
            this.instrument1Type.TabIndex = 26;
            this.instrument1Type.Text = "No instrument";
            // 
            // instrument1
            // 
            this.instrument1.BackColor = System.Drawing.Color.DarkOrange;
            this.instrument1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instrument1.Location = new System.Drawing.Point(9, 19);
            this.instrument1.Name = "instrument1";
            this.instrument1.Size = new System.Drawing.Size(20, 20);
            this.instrument1.TabIndex = 25;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.speederValue);
            this.groupBox3.Controls.Add(this.pEast);
            this.groupBox3.Controls.Add(this.pJoystickWest);
            this.groupBox3.Controls.Add(this.pB);
            this.groupBox3.Controls.Add(this.pJoystickSouth);
            this.groupBox3.Controls.Add(this.pRight);
            this.groupBox3.Controls.Add(this.pJoystickNorth);
            this.groupBox3.Controls.Add(this.pDown);
            this.groupBox3.Controls.Add(this.pWest);
            this.groupBox3.Controls.Add(this.pLeft);
            this.groupBox3.Controls.Add(this.pJoystickEast);
            this.groupBox3.Controls.Add(this.pSouth);
            this.groupBox3.Controls.Add(this.pA);
            this.groupBox3.Controls.Add(this.pNorth);
            this.groupBox3.Controls.Add(this.pictureBox1);
            this.groupBox3.Controls.Add(this.pictureBox2);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(181, 399);
            this.groupBox3.TabIndex = 32;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "FC and Joystick";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 376);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(93, 19);
            this.label14.TabIndex = 36;
            this.label14.Text = "Speeder value:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label15);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.largeSuctionChair);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.suctionClean);
            this.groupBox4.Controls.Add(this.smallSuctionChair);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.largeSuction);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.cButton);
            this.groupBox4.Controls.Add(this.lampSensor);
            this.groupBox4.Controls.Add(this.cupFiller);
            this.groupBox4.Controls.Add(this.cuspidorFlush);
            this.groupBox4.Controls.Add(this.smallSuction);
            this.groupBox4.Location = new System.Drawing.Point(359, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(273, 181);
            this.groupBox4.TabIndex = 33;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Buttons and sensors";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(152, 74);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(72, 13);
            this.label15.TabIndex = 51;
            this.label15.Text = "Suction clean";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(152, 48);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 13);
            this.label16.TabIndex = 50;
            this.label16.Text = "Large suction, chair";
            // 
            // largeSuctionChair
            // 
            this.largeSuctionChair.BackColor = System.Drawing.Color.DarkOrange;
            this.largeSuctionChair.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.largeSuctionChair.Location = new System.Drawing.Point(126, 44);
            this.largeSuctionChair.Name = "largeSuctionChair";
            this.largeSuctionChair.Size = new System.Drawing.Size(20, 20);
            this.largeSuctionChair.TabIndex = 49;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(152, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(98, 13);
            this.label17.TabIndex = 48;
            this.label17.Text = "Small suction, chair";
            // 
            // suctionClean
            // 
            this.suctionClean.BackColor = System.Drawing.Color.DarkOrange;
            this.suctionClean.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.suctionClean.Location = new System.Drawing.Point(126, 71);
            this.suctionClean.Name = "suctionClean";
            this.suctionClean.Size = new System.Drawing.Size(20, 20);
            this.suctionClean.TabIndex = 44;
            // 
            // smallSuctionChair
            // 
            this.smallSuctionChair.BackColor = System.Drawing.Color.DarkOrange;
            this.smallSuctionChair.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.smallSuctionChair.Location = new System.Drawing.Point(126, 19);
            this.smallSuctionChair.Name = "smallSuctionChair";
            this.smallSuctionChair.Size = new System.Drawing.Size(20, 20);
            this.smallSuctionChair.TabIndex = 43;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(35, 153);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(47, 13);
            this.label11.TabIndex = 42;
            this.label11.Text = "C button";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(35, 127);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(67, 13);
            this.label10.TabIndex = 41;
            this.label10.Text = "Lamp sensor";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(35, 100);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 13);
            this.label9.TabIndex = 40;
            this.label9.Text = "Cup filler";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(35, 74);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 13);
            this.label8.TabIndex = 39;
            this.label8.Text = "Cuspidor flush";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(35, 48);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(71, 13);
            this.label7.TabIndex = 38;
            this.label7.Text = "Large suction";
            // 
            // largeSuction
            // 
            this.largeSuction.BackColor = System.Drawing.Color.DarkOrange;
            this.largeSuction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.largeSuction.Location = new System.Drawing.Point(9, 44);
            this.largeSuction.Name = "largeSuction";
            this.largeSuction.Size = new System.Drawing.Size(20, 20);
            this.largeSuction.TabIndex = 37;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(35, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 36;
            this.label6.Text = "Small suction";
            // 
            // cButton
            // 
            this.cButton.BackColor = System.Drawing.Color.DarkOrange;
            this.cButton.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cButton.Location = new System.Drawing.Point(9, 149);
            this.cButton.Name = "cButton";
            this.cButton.Size = new System.Drawing.Size(20, 20);
            this.cButton.TabIndex = 35;
            // 
            // lampSensor
            // 
            this.lampSensor.BackColor = System.Drawing.Color.DarkOrange;
            this.lampSensor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lampSensor.Location = new System.Drawing.Point(9, 123);
            this.lampSensor.Name = "lampSensor";
            this.lampSensor.Size = new System.Drawing.Size(20, 20);
            this.lampSensor.TabIndex = 33;
            // 
            // cupFiller
            // 
            this.cupFiller.BackColor = System.Drawing.Color.DarkOrange;
            this.cupFiller.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cupFiller.Location = new System.Drawing.Point(9, 97);
            this.cupFiller.Name = "cupFiller";
            this.cupFiller.Size = new System.Drawing.Size(20, 20);
            this.cupFiller.TabIndex = 31;
            // 
            // cuspidorFlush
            // 
            this.cuspidorFlush.BackColor = System.Drawing.Color.DarkOrange;
            this.cuspidorFlush.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cuspidorFlush.Location = new System.Drawing.Point(9, 71);
            this.cuspidorFlush.Name = "cuspidorFlush";
            this.cuspidorFlush.Size = new System.Drawing.Size(20, 20);
            this.cuspidorFlush.TabIndex = 29;
            // 
            // smallSuction
            // 
            this.smallSuction.BackColor = System.Drawing.Color.DarkOrange;
            this.smallSuction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.smallSuction.Location = new System.Drawing.Point(9, 19);
            this.smallSuction.Name = "smallSuction";
            this.smallSuction.Size = new System.Drawing.Size(20, 20);
            this.smallSuction.TabIndex = 25;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.backPulses);
            this.groupBox5.Controls.Add(this.seatPulses);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.label19);
            this.groupBox5.Location = new System.Drawing.Point(397, 199);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(235, 85);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Chair";
            // 
            // backPulses
            // 
            this.backPulses.Location = new System.Drawing.Point(97, 43);
            this.backPulses.Name = "backPulses";
            this.backPulses.ReadOnly = true;
            this.backPulses.Size = new System.Drawing.Size(78, 20);
            this.backPulses.TabIndex = 11;
            // 
            // seatPulses
            // 
            this.seatPulses.Location = new System.Drawing.Point(97, 17);
            this.seatPulses.Name = "seatPulses";
            this.seatPulses.ReadOnly = true;
            this.seatPulses.Size = new System.Drawing.Size(78, 20);
            this.seatPulses.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 20);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(62, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Seat pulses";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(10, 46);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Back pulses";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.serialNumber);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Location = new System.Drawing.Point(397, 293);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(235, 56);
            this.groupBox6.TabIndex = 35;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Serial number";
            // 
            // serialNumber
            // 
            this.serialNumber.Location = new System.Drawing.Point(97, 17);
            this.serialNumber.Name = "serialNumber";
            this.serialNumber.ReadOnly = true;
            this.serialNumber.Size = new System.Drawing.Size(117, 20);
            this.serialNumber.TabIndex = 1;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(71, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "Serial number";
            // 
            // DiagnosticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 454);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.connectButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DRALAVEX unit diagnostics";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.TextBox bridgeVersion;
        private System.Windows.Forms.TextBox standVersion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox footControlVersion;
        private System.Windows.Forms.TextBox powerDriverVersion;
        private System.Windows.Forms.TextBox pumpDriverVersion;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel pEast;
        private System.Windows.Forms.Panel pB;
        private System.Windows.Forms.Panel pRight;
        private System.Windows.Forms.Panel pDown;
        private System.Windows.Forms.Panel pLeft;
        private System.Windows.Forms.Panel pSouth;
        private System.Windows.Forms.Panel pNorth;
        private System.Windows.Forms.Panel pA;
        private System.Windows.Forms.Panel pJoystickEast;
        private System.Windows.Forms.Panel pWest;
        private System.Windows.Forms.Panel pJoystickNorth;
        private System.Windows.Forms.Panel pJoystickSouth;
        private System.Windows.Forms.Panel pJoystickWest;
        private System.Windows.Forms.Label speederValue;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox instrument6Type;
        private System.Windows.Forms.Panel instrument6;
        private System.Windows.Forms.TextBox instrument5Type;
        private System.Windows.Forms.Panel instrument5;
        private System.Windows.Forms.TextBox instrument4Type;
        private System.Windows.Forms.Panel instrument4;
        private System.Windows.Forms.TextBox instrument3Type;
        private System.Windows.Forms.Panel instrument3;
        private System.Windows.Forms.TextBox instrument2Type;
        private System.Windows.Forms.Panel instrument2;
        private System.Windows.Forms.TextBox instrument1Type;
        private System.Windows.Forms.Panel instrument1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel largeSuctionChair;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel suctionClean;
        private System.Windows.Forms.Panel smallSuctionChair;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel largeSuction;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel cButton;
        private System.Windows.Forms.Panel lampSensor;
        private System.Windows.Forms.Panel cupFiller;
        private System.Windows.Forms.Panel cuspidorFlush;
        private System.Windows.Forms.Panel smallSuction;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox backPulses;
        private System.Windows.Forms.TextBox seatPulses;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox serialNumber;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
    }
}
