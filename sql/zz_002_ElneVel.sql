-- ElneVel (002), after the stock tables: the movement type of each size line, on which the labels of
-- the slips (EtiquettesEditControl, through ImpressionDirect's PlancheGenerator) select the lines.
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS t_typeent integer NOT NULL DEFAULT 0;
